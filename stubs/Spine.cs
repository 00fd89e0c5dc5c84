// Stand-in for Spine's Unity runtime (Spine.Unity): a skeleton animation that keeps the skin,
// animation, loop flag and time scale it is given; nothing is animated or drawn.
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        public string Skin { get; private set; }
        public void SetSkin(string skinName) => Skin = skinName;
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public Skeleton Skeleton { get; } = new Skeleton();
        public float timeScale = 1;
        public bool loop;
        public string AnimationName;

        internal override string Describe() =>
            $"skin {Skeleton.Skin} animation {AnimationName}{(loop ? " loop" : "")} speed {timeScale:0.##}";
    }
}
