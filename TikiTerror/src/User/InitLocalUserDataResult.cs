using System.Linq;

namespace TikiTerror.User
{
    /// <summary>
    /// Both success values start with Success_, so callers can tell a load from a new user.
    /// </summary>
    public enum InitLocalUserDataResult
    {
        /// <summary>
        /// Loaded the data from disk.
        /// </summary>
        Success_DataLoaded,

        /// <summary>
        /// Successfully created a new user.
        /// </summary>
        Success_NewUserCreated,

        /// <summary>
        /// An error occured, loading failed.
        /// </summary>
        Fail_LoadError
    }
}
