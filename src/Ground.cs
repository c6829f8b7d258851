/*
 * Each tile runs its own neighbour queries with a zero-distance CircleCastAll on groundLayer.
 * CheckNearbyGrouds flood-fills the free tiles reachable from this one and clears
 * Entity.entity.confinement when the fill reaches an unblocked tile tagged "Final Grounds".
 * CheckingBestWayForEntity starts a greedy walk that at each tile steps to the free neighbour
 * farthest from the entity, until a tile touches a final tile; that tile is marked isLast and the
 * start tile's SendWayToEntity follows the bestWay links to store the path in Entity. Both
 * searches share the check flag, which is only ever set here.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ground : MonoBehaviour
{
    /// <summary>
    /// check marks a tile visited by either search; blocked excludes a tile from every search,
    /// inEntity only from the way searches.
    /// </summary>
    public bool touched, blocked, check, inEntity;

    [Header("Check Nearby Grouds")]
    public RaycastHit2D[] groundsCols;
    public LayerMask groundLayer;
    public float radius;
    public List<Transform> groundNotBlocked;
    private Transform[] allGroundsNear;
    public Transform bestWay;
    public List<Transform> temporallyWay;
    public bool isLast;

    public void CheckNearbyGrouds()
    {
        radius = 1f;
        // Distance 0 makes the cast an overlap test of radius 1, which also returns this tile; its
        // check flag keeps it from being revisited.
        groundsCols = Physics2D.CircleCastAll(transform.position, radius, transform.forward, 0f, groundLayer);

        foreach (RaycastHit2D item in groundsCols)
        {
            if (!item.transform.GetComponent<Ground>().check && !item.transform.GetComponent<Ground>().blocked)
            {
                if (item.transform.GetComponent<Ground>().tag == "Final Grounds" && !item.transform.GetComponent<Ground>().blocked)
                {
                    Entity.entity.confinement = false;
                }
                // check is set before recursing so neighbours cannot call each other endlessly;
                // the fill is depth-first with one call frame per reached tile.
                item.transform.GetComponent<Ground>().check = true;
                item.transform.GetComponent<Ground>().CheckNearbyGrouds();
            }
        }
    }

    public void CheckingBestWayForEntity()
    {
        if (check)
            return;

        check = true;
        // Uses radius as it stands, which CheckNearbyGrouds sets to 1.
        groundsCols = Physics2D.CircleCastAll(transform.position, radius, transform.forward, 0f, groundLayer);
        for (int i = 0; i < groundsCols.Length; i++)
        {
            // Only tiles neither blocked nor holding the entity become candidates.
            if (!groundsCols[i].transform.GetComponent<Ground>().blocked && !groundsCols[i].transform.GetComponent<Ground>().inEntity)
                groundNotBlocked.Add(groundsCols[i].transform);
        }
        bestWay = GetFarInNoTouchedGrounds();
        bestWay.GetComponent<Ground>().CheckingBestWayForGround(this);
    }

    public void CheckingBestWayForGround(Ground groundInitial)
    {
        if (check)
            return;

        check = true;
        groundsCols = Physics2D.CircleCastAll(transform.position, radius, transform.forward, 0f, groundLayer);
        for (int i = 0; i < groundsCols.Length; i++)
        {
            // A free final neighbour ends the walk: this tile becomes isLast with that final tile
            // as bestWay, and the start tile assembles the path.
            if (groundsCols[i].transform.tag == "Final Grounds" && !groundsCols[i].transform.GetComponent<Ground>().blocked)
            {
                isLast = true;
                bestWay = groundsCols[i].transform;
                groundInitial.SendWayToEntity();
                return;
            }
            if (!groundsCols[i].transform.GetComponent<Ground>().blocked && !groundsCols[i].transform.GetComponent<Ground>().inEntity)
                groundNotBlocked.Add(groundsCols[i].transform);
        }
        bestWay = GetFarInNoTouchedGrounds();
        // If the chosen tile was already visited, its check guard returns at once and the walk
        // ends without sending a path.
        bestWay.GetComponent<Ground>().CheckingBestWayForGround(groundInitial);

    }

    public void SendWayToEntity()
    {
        // Follows bestWay links from this tile to the isLast tile, then adds that tile's final
        // neighbour. Example: A → B → C (isLast) → F gives A, B, C, F, and leaves this tile's
        // bestWay pointing at F.
        temporallyWay.Add(transform);
        temporallyWay.Add(bestWay);
        while (bestWay.GetComponent<Ground>().isLast == false)
        {
            bestWay = bestWay.GetComponent<Ground>().bestWay;
            temporallyWay.Add(bestWay);
        }
        if (bestWay.GetComponent<Ground>().isLast == true)
        {
            bestWay = bestWay.GetComponent<Ground>().bestWay;
            temporallyWay.Add(bestWay);
        }

        // The path goes into the first empty list of bestWayList0 to bestWayList5; when all six
        // hold entries, nothing is copied.
        if (Entity.entity.bestWayList0.Count == 0)
        {
            for (int i = 0; i < temporallyWay.Count; i++)
            {
                Entity.entity.bestWayList0.Add(temporallyWay[i]);
            }
            temporallyWay.Clear();
            return;
        }
        if (Entity.entity.bestWayList1.Count == 0)
        {
            for (int i = 0; i < temporallyWay.Count; i++)
            {
                Entity.entity.bestWayList1.Add(temporallyWay[i]);
            }
            temporallyWay.Clear();
            return;
        }
        if (Entity.entity.bestWayList2.Count == 0)
        {
            for (int i = 0; i < temporallyWay.Count; i++)
            {
                Entity.entity.bestWayList2.Add(temporallyWay[i]);
            }
            temporallyWay.Clear();
            return;
        }
        if (Entity.entity.bestWayList3.Count == 0)
        {
            for (int i = 0; i < temporallyWay.Count; i++)
            {
                Entity.entity.bestWayList3.Add(temporallyWay[i]);
            }
            temporallyWay.Clear();
            return;
        }
        if (Entity.entity.bestWayList4.Count == 0)
        {
            for (int i = 0; i < temporallyWay.Count; i++)
            {
                Entity.entity.bestWayList4.Add(temporallyWay[i]);
            }
            temporallyWay.Clear();
            return;
        }
        if (Entity.entity.bestWayList5.Count == 0)
        {
            for (int i = 0; i < temporallyWay.Count; i++)
            {
                Entity.entity.bestWayList5.Add(temporallyWay[i]);
            }
            temporallyWay.Clear();
            return;
        }
    }

    /// <summary>
    /// Picks the free neighbour farthest from the entity, then clears the candidate list for the
    /// next step.
    /// </summary>
    private Transform GetFarInNoTouchedGrounds()
    {
        // Resetting bestWay and starting at negative infinity lets the first candidate always win,
        // and an empty list returns null. Squared distances keep the same order without a square
        // root; ties keep the earlier item.
        bestWay = null;
        float maxSqrDistance = float.NegativeInfinity;
        Vector3 entityPosition = Entity.entity.transform.position;

        foreach (Transform item in groundNotBlocked)
        {
            Vector3 diff = item.position - entityPosition;
            float sqrMagnitud = diff.sqrMagnitude;

            if (sqrMagnitud > maxSqrDistance)
            {
                maxSqrDistance = sqrMagnitud;
                bestWay = item;
            }
        }
        groundNotBlocked.Clear();
        return bestWay;
    }
}
