/*
 * Lists the outcomes of an inventory sync. wasFailure is true for the pull and push failures.
 * didInventoryChange is true only when server data replaced the local inventory, because a push or
 * no action leaves the local inventory untouched.
 */
namespace TikiTerror.User
{
	public enum SyncUserInventoryResult
	{
		PullRemoteInventoryFailed,
		PulledRemoteInventory,
		PushLocalInventoryFailed,
		PushedLocalInventory,
		DidNothing
	}

	public static class SyncUserInventoryResultExtensions
	{
		public static bool wasFailure(this SyncUserInventoryResult result)
		{
			return result == SyncUserInventoryResult.PullRemoteInventoryFailed || result == SyncUserInventoryResult.PushLocalInventoryFailed;
		}

		public static bool didInventoryChange(this SyncUserInventoryResult result)
		{
			return result == SyncUserInventoryResult.PulledRemoteInventory;
		}
	}
}
