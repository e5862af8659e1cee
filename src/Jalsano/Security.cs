/*
 * Plain data holders: the signed-in user with its two admin flags, reached through
 * AuthenticationService, and one import error with its row, column, branch, description and
 * whether it is critical.
 */
using Jalsano.Security.BusinessObjects;

namespace Jalsano.Security
{
    public class AuthenticationService
    {
        public User AuthenticatedUser { get; set; }
    }
}

namespace Jalsano.Security.BusinessObjects
{
    public class User
    {
        /// <summary>
        /// The two flags are independent; nothing here stops both from being true.
        /// </summary>
        public bool IsSuperAdmin { get; set; }
        public bool IsBranchAdmin { get; set; }
    }
}

namespace Jalsano.Security.BusinessObjects.Validation
{
    /// <summary>One error found in an imported file.</summary>
    public class ErrorList
    {
        public int RowNo { get; set; }
        public string ColumnNo { get; set; }
        public string BranchCode { get; set; }
        public string Description { get; set; }
        public bool HasCriticalError { get; set; }
    }
}
