using System.Web;
using Jalsano.Security;

/// <summary>What the signed-in person chose, kept in the session.</summary>
public class SessionHelper
{
    public static SessionHelper Current
    {
        get
        {
            var session = HttpContext.Current.Session;
            var current = session["SessionHelper"] as SessionHelper;
            if (current == null)
                session["SessionHelper"] = current = new SessionHelper();
            return current;
        }
    }

    public AuthenticationService AuthenticationService { get; set; } = new AuthenticationService();
    public int SelectedBranchID { get; set; }
    public int ParentBranchID { get; set; }
    public string FinYear { get; set; }

    // The licence is read by financial year under this name; it is the same year as FinYear.
    public string FinancialYear { get { return FinYear; } }
}
