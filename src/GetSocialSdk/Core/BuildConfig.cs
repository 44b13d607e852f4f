/*
 * Holds the Unity SDK version as a compile-time string constant.
 */
namespace GetSocialSdk.Core
{
    public static class BuildConfig
    {
        public const string UnitySdkVersion = "6.4.0";
    }
}
