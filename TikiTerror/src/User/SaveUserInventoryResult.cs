/*
 * Lists the outcomes of a user save. wasSuccessful counts both a finished upload and a skipped
 * upload of unchanged data as success, so only a failed remote connection counts as failure.
 */
using elsavex.Serialization.Collection;

namespace TikiTerror.User
{
	public enum SaveUserInventoryResult
	{
		Success_SaveComplete,
		Success_SaveNotRequired,
		Fail_RemoteConnectionFailed
	}
	
	public static class SaveUserInventoryResultExtensions
	{
		public static bool wasSuccessful(this SaveUserInventoryResult result)
		{
			return result == SaveUserInventoryResult.Success_SaveComplete || result == SaveUserInventoryResult.Success_SaveNotRequired;
		}
	}
}
