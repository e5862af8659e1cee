<%@ Page Language="C#" %>
<%--
  Stand-in for the product's sign-in, which is not rebuilt here. It lets a person choose the role,
  branch, parent branch, financial year and theme, keeps them through SessionHelper and
  Session["SelectTheme"], and goes on to the Reports page. It checks no password.
--%>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.HttpMethod != "POST")
            return;
        var current = SessionHelper.Current;
        current.AuthenticationService.AuthenticatedUser = new Jalsano.Security.BusinessObjects.User
        {
            IsBranchAdmin = Request.Form["role"] == "branchadmin",
            IsSuperAdmin = Request.Form["role"] == "superadmin"
        };
        current.SelectedBranchID = Convert.ToInt32(Request.Form["branch"]);
        current.ParentBranchID = Convert.ToInt32(Request.Form["parent"]);
        current.FinYear = Request.Form["year"];
        Session["SelectTheme"] = Request.Form["theme"];
        Response.Redirect("~/Reports/InternetScrollDirectTaxes.aspx");
    }
</script>
<!DOCTYPE html>
<html>
<head><title>Sign in (stand-in)</title></head>
<body>
    <h3>Sign in (stand-in)</h3>
    <form method="post" action="SignIn.aspx">
        <p>Role <select name="role"><option value="user">User</option><option value="branchadmin">Branch admin</option><option value="superadmin">Super admin</option></select></p>
        <p>Branch ID <input name="branch" value="1" /> Parent branch ID <input name="parent" value="1" /></p>
        <p>Financial year <input name="year" value="2019" /></p>
        <p>Theme <select name="theme"><option value="Standard.css">Standard</option></select></p>
        <p><input type="submit" value="Sign in" /></p>
    </form>
</body>
</html>
