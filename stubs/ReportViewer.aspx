<%@ Page Language="C#" %>
<%--
  Stand-in for the report viewer, whose rendering engine is not rebuilt here. The start command's
  nginx serves it at /ReportViewer/ReportViewer.aspx. It decodes the report key (rpt) and every
  parameter with the page's query-string cipher and lists them; a value that was not encoded is shown
  as it came.
--%>
<script runat="server">
    protected string Decoded(string value)
    {
        try { return BasePage.Decrypt_Query_String_Others(value); }
        catch (Exception) { return value; }
    }
</script>
<!DOCTYPE html>
<html>
<head><title>Report viewer (stand-in)</title></head>
<body>
    <h3>Report viewer (stand-in)</h3>
    <table border="1" id="parameters">
    <% foreach (string name in Request.QueryString.AllKeys) { %>
        <tr><td><%= Server.HtmlEncode(name) %></td><td><%= Server.HtmlEncode(Decoded(Request.QueryString[name])) %></td></tr>
    <% } %>
    </table>
</body>
</html>
