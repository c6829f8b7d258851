/*
 * Checks that DesativeandActive hides its uno object once tiempo seconds pass: it is still active
 * at 0.95 seconds and inactive by 1.05.
 */
using UnityEngine;
using Xunit;

public class TimedHideTests : GameTest
{
    [Fact]
    public void TimedHideHidesItsObjectAfterItsTime()
    {
        var shown = new GameObject("shown");
        var timer = new GameObject("timer").AddComponent<DesativeandActive>();
        timer.tiempo = 1;
        timer.uno = shown;
        Run(0.95f);
        Assert.True(shown.activeSelf);
        Run(0.1f);
        Assert.False(shown.activeSelf);
    }
}
