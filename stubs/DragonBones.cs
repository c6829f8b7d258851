// A stand-in for the DragonBones Unity runtime, written for the scripts in src/: an armature only
// records the animation asked for, as the renderer's stand-in. Not DragonBones.
namespace DragonBones
{
    public class UnityArmatureComponent : UnityEngine.MonoBehaviour
    {
        public readonly Animation animation = new Animation();
    }

    public class Animation
    {
        public string lastAnimationName;
        public void Play(string animationName, int playTimes = -1) => lastAnimationName = animationName;
    }

    public class UnityFactory
    {
        public static readonly UnityFactory factory = new UnityFactory();
        public bool autoSearch;
    }

    public class UnityDragonBonesData { }

    public class Armature { }
}
