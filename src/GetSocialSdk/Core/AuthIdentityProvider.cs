using System;

namespace GetSocialSdk.Core
{
    /// <summary>
    /// AuthIdentityProvider constants.
    /// </summary>
    public static class AuthIdentityProvider
    {
        /// <summary>Facebook auth identity provider.</summary>
        public const String Facebook = "facebook";

        /// <summary> Google+ auth identity provider.</summary>
        public const String GooglePlus = "googleplus";

        /// <summary>Google Play auth identity provider.</summary>
        public const String GooglePlay = "googleplay";
    }
}
