using System.Web;

namespace ASP
{
    /// <summary>The application class that the page's ApplicationInstance property casts to.</summary>
    public class global_asax : HttpApplication
    {
    }
}
