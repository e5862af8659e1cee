using System.IO;

/// <summary>Sends the file that the encrypted URL parameter names: a physical path or a ~\UserFiles\… path.</summary>
public class Download_Download : BasePage
{
    protected void Page_Load(object sender, System.EventArgs e)
    {
        string path = Decrypt_Query_String_Others(Request.QueryString["URL"]);
        if (path.StartsWith("~"))
            path = Server.MapPath(path.Replace('\\', '/'));
        if (!File.Exists(path))
        {
            Response.StatusCode = 404;
            Response.End();
            return;
        }
        Response.ContentType = "application/octet-stream";
        Response.AddHeader("Content-Disposition", "attachment; filename=\"" + Path.GetFileName(path.Replace('\\', '/')) + "\"");
        Response.TransmitFile(path);
        Response.End();
    }
}
