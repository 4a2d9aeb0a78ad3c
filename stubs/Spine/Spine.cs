// Stand-in for the Spine runtime: types that the scripts name, nothing more.
namespace Spine
{
    public class AtlasPage { }

    public class AnimationState { }

    public class Skeleton { }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : UnityEngine.ScriptableObject { }
}
