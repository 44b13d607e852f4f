using UnityEngine;

namespace GetSocialSdk.Core
{
    /**
     * Internal interface to support AndroidJavaObject to C# conversion.  
     */
    public interface IGetSocialBridgeObject<out T>
    {
        /// <summary>
        /// Covariant T lets a bridge for a derived type stand in where a base-type bridge is
        /// expected.
        /// </summary>
        AndroidJavaObject ToAJO();
        T ParseFromAJO(AndroidJavaObject ajo);
    }
}
