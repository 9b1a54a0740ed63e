namespace TikiTerror.User
{
    /// <summary>
    /// DidNothing is zero, so a default result means no sync happened; each direction has its own
    /// failure value.
    /// </summary>
    public enum SyncUserInventoryResult
    {
        /// <summary>
        /// Didn't do anything
        /// </summary>
        DidNothing,

        /// <summary>
        /// Pulled the remote inventory.
        /// </summary>
        PulledRemoteInventory,

        /// <summary>
        /// Pushed the local inventory.
        /// </summary>
        PushedLocalInventory,

        /// <summary>
        /// Pull failed
        /// </summary>
        PullRemoteInventoryFailed,

        /// <summary>
        /// Push failed.
        /// </summary>
        PushLocalInventoryFailed
    }
}
