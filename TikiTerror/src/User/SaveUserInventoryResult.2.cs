namespace TikiTerror.User
{
    /// <summary>
    /// Success_SaveNotRequired is zero, so a default result reports success with nothing saved.
    /// </summary>
    public enum SaveUserInventoryResult
    {
        /// <summary>
        /// No save was required by the local user.
        /// </summary>
        Success_SaveNotRequired,

        /// <summary>
        /// The save failed because the remote connection failed
        /// </summary>
        Fail_RemoteConnectionFailed,

        /// <summary>
        /// Successful save for the entire user data
        /// </summary>
        Success_SaveComplete
    }

}
