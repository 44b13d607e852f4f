namespace GetSocialSdk.Ui
{
    /// <summary>
    /// Contains UI Action identifiers used in <see cref="UiActionListener"/>.
    /// </summary>
    public enum UiAction
    {
        OpenComments, //!< open comments action performed by either clicking the comments count in an activity or by clicking its own post
        PostActivity, //!< post activity action performed by clicking the post button in the UI
        PostComment, //!< post comment action performed by either clicking the add comment nugget of by clicking post button in the UI
        LikeActivity, //!< like activity action performed by clicking on the like UI
        LikeComment //!< like comment action performed by clicking on the like UI
    }

    /// <summary>
    /// The listener gets which UI action fired plus a System.Action for it, and decides when or
    /// whether to invoke that action.
    /// </summary>
    public delegate void UiActionListener(UiAction action, System.Action pendingAction);
}
