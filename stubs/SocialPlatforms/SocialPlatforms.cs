// Stand-in for UnityEngine.SocialPlatforms, written for this build: MyGameCenter only has
// `using UnityEngine.SocialPlatforms;` and calls nothing, so this placeholder type is here for
// that line to compile.
namespace UnityEngine.SocialPlatforms
{
    internal static class SocialPlatformsPlaceholder
    {
    }
}
