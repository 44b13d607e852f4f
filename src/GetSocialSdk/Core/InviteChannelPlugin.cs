using System;

namespace GetSocialSdk.Core
{
    /// <summary>
    /// Results come only through the callbacks, not a return value; onCancel may never be invoked
    /// on some platforms, so no flow should depend on it alone to finish.
    /// </summary>
    public interface InviteChannelPlugin
    {
        /// <summary>
        /// Checks if invite channel is available on this device
        /// </summary>
        bool IsAvailableForDevice(InviteChannel inviteChannel);

        /// <summary>
        /// Shows native interface for invite channel
        /// </summary>
        /// <param name='inviteChannel'>
        /// Requested invite channel
        /// </param>
        /// <param name='invitePackage'>
        /// Invite package
        /// </param>
        /// <param name="onComplete">Callback block invoked if invite was sent</param>
        /// <param name="onCancel">Callback block invoked if user cancelled invite process. Not used on some platforms, will be ignored if passed</param>
        /// <param name="onFailure">Callback block invoked if invite process failed. You can check exception passed in parameter to find out fail reason</param>
        void PresentChannelInterface(InviteChannel inviteChannel, InvitePackage invitePackage, Action onComplete, Action onCancel, Action<GetSocialError> onFailure);
    }
}
