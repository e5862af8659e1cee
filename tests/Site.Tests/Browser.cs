/*
 * Acts as a browser against the in-process site for one person's session. Request sends each call
 * through the site's Host, keeps the session cookie from the latest Set-Cookie header, and stores
 * the reply and its text in Last and Html. Every reader and poster works on whatever Html the
 * latest request left. A page must therefore be loaded before its fields are scraped, overridden
 * and posted back as multipart data, or before its alerts, links, lists or report-viewer script
 * are read and followed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Site.Tests
{
    /// <summary>One person's session: signs in through the stand-in and fills in the Reports page as a browser would.</summary>
    public class Browser
    {
        public const string ReportsPage = "Reports/InternetScrollDirectTaxes.aspx";
        /// <summary>
        /// Posted-name prefix of controls in the MainContent placeholder. Post adds it to bare ids,
        /// so "ddlMonth" is sent as ctl00$MainContent$ddlMonth.
        /// </summary>
        private const string Prefix = "ctl00$MainContent$";
        private readonly Site site;
        /// <summary>
        /// Empty until a reply sets a cookie, so a new Browser starts without a session and each
        /// Browser holds exactly one.
        /// </summary>
        private string cookie = "";
        public Reply Last;
        public string Html;

        public Browser(Site site) { this.site = site; }

        public Reply Request(string verb, string page, string query = "", byte[] body = null, string contentType = null)
        {
            Last = site.Host.Process(verb, page, query, body, contentType, cookie);
            string setCookie;
            if (Last.Headers.TryGetValue("Set-Cookie", out setCookie))
                cookie = setCookie.Split(';')[0];
            Html = Last.Text;
            return Last;
        }

        public Browser SignIn(string role, int branch = 1, int parent = 1, string year = "2019")
        {
            // Values go into the form body unescaped, so the role, year and other values must not
            // contain '&', '=' or spaces.
            var form = "role=" + role + "&branch=" + branch + "&parent=" + parent + "&year=" + year + "&theme=Standard.css";
            Request("POST", "stubs/SignIn.aspx", "", Encoding.ASCII.GetBytes(form), "application/x-www-form-urlencoded");
            // Opening the Reports page last leaves Html on that page, which Form, Post and the
            // other readers rely on.
            Request("GET", ReportsPage);
            return this;
        }

        /// <summary>The values that the page's form would post: hidden and text fields, checked radios, selected options.</summary>
        public Dictionary<string, string> Form()
        {
            var values = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(Html, "<input [^>]*>"))
            {
                var attributes = Attributes(input.Value);
                string name, type;
                attributes.TryGetValue("type", out type);
                // Inputs without a name are skipped, and so are submit and file inputs and
                // unchecked radios. A browser would not post them either.
                if (!attributes.TryGetValue("name", out name) || type == "submit" || type == "file" || (type == "radio" && !attributes.ContainsKey("checked")))
                    continue;
                // A checked radio without a value posts its own name. Any other input without a
                // value posts an empty string. A later input with the same name overwrites an
                // earlier one.
                values[name] = attributes.ContainsKey("value") ? attributes["value"] : (type == "radio" ? name : "");
            }
            // The lazy match with Singleline crosses line breaks but stops at the first </select>,
            // so each list is matched on its own.
            foreach (Match select in Regex.Matches(Html, "<select [^>]*name=\"([^\"]+)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                // The selected-then-value attribute order is the only one recognised. With no
                // selected option, the first option's value is posted, as a browser would. A list
                // with no options posts nothing.
                var option = Regex.Match(select.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
                if (!option.Success)
                    option = Regex.Match(select.Groups[2].Value, "<option value=\"([^\"]*)\"");
                if (option.Success)
                    values[select.Groups[1].Value] = WebUtility.HtmlDecode(option.Groups[1].Value);
            }
            return values;
        }

        private static Dictionary<string, string> Attributes(string tag)
        {
            // Every name="value" pair in the tag becomes an entry with HTML entities decoded.
            return Regex.Matches(tag, "(\\w+)=\"([^\"]*)\"").Cast<Match>()
                .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        }

        /// <summary>Posts the form back with the given controls (by their ids) set, as multipart/form-data.</summary>
        public Reply Post(params string[] controls)
        {
            // Starting from the page's current values sends view state, event validation and every
            // other field back unchanged except the overrides.
            var values = Form();
            string fileName = null, fileText = null;
            foreach (var control in controls)
            {
                // Each control is "id=value". The split limit of 2 keeps any further '=' inside
                // the value.
                var pair = control.Split(new[] { '=' }, 2);
                // fileUpload takes "name|text": "fileUpload=a.txt|x" sends a file called a.txt
                // containing x as its own part, not as a plain field.
                if (pair[0] == "fileUpload") { fileName = pair[1].Split('|')[0]; fileText = pair[1].Split('|')[1]; continue; }
                // Ids starting with "__", such as __EVENTTARGET, go as given. Others get the
                // prefix, so "btnPreview=Preview" names the button that raised the postback.
                values[pair[0].StartsWith("__") ? pair[0] : Prefix + pair[0]] = pair[1];
            }
            // A new GUID per post makes the boundary unlikely to occur inside any value.
            var boundary = "----boundary" + Guid.NewGuid().ToString("N");
            var body = new StringBuilder();
            foreach (var value in values)
                body.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + value.Key + "\"\r\n\r\n" + value.Value + "\r\n");
            if (fileName != null)
                body.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + Prefix + "fileUpload\"; filename=\"" + fileName +
                            "\"\r\nContent-Type: text/plain\r\n\r\n" + fileText + "\r\n");
            // The boundary followed by "--" closes the multipart body.
            body.Append("--" + boundary + "--\r\n");
            return Request("POST", ReportsPage, "", Encoding.UTF8.GetBytes(body.ToString()), "multipart/form-data; boundary=" + boundary);
        }

        /// <summary>Selects a report and presses Preview.</summary>
        public Reply Preview(string report, params string[] controls)
        {
            // The report choice and Preview come first, so a caller's entry for the same id wins
            // when Post writes later entries over earlier ones.
            return Post(new[] { "lstReportType=" + report, "btnPreview=Preview" }.Concat(controls).ToArray());
        }

        public string Alert()
        {
            var alert = Regex.Match(Html, "alert\\('(.*?)'\\);");
            // Returns the text of the first alert('...'); call on the page, or null when the page
            // has none.
            return alert.Success ? alert.Groups[1].Value : null;
        }

        /// <summary>The report viewer's listing of the report that the last Preview opened: each name with its decoded value.</summary>
        public Dictionary<string, string> Viewer()
        {
            // Preview answers with a window.open script for the report viewer. Its query string is
            // replayed against stubs/ReportViewer.aspx, and each table row of that listing becomes
            // one name/value pair.
            var url = Regex.Match(Html, "window.open\\('../ReportViewer/ReportViewer.aspx\\?(.*?)','Reports'\\)").Groups[1].Value;
            var listing = Request("GET", "stubs/ReportViewer.aspx", url).Text;
            return Regex.Matches(listing, "<tr><td>(.*?)</td><td>(.*?)</td></tr>").Cast<Match>()
                .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        }

        public string Link(string id)
        {
            // Looks up the anchor by its client id and decodes the href, so &amp; becomes &.
            // Returns null when the page has no such link.
            var link = Regex.Match(Html, "id=\"ctl00_MainContent_" + id + "\" href=\"(.*?)\"");
            return link.Success ? WebUtility.HtmlDecode(link.Groups[1].Value) : null;
        }

        /// <summary>Follows the download link on the page.</summary>
        public Reply Download()
        {
            var link = Link("hlinkDownloadFile");
            // Only the part after '?' is sent, as the query for Download/Download.aspx. Without a
            // '?', IndexOf gives -1 and the whole link is sent.
            return Request("GET", "Download/Download.aspx", link.Substring(link.IndexOf('?') + 1));
        }

        /// <summary>The options of a list: value and text.</summary>
        public List<KeyValuePair<string, string>> Options(string id)
        {
            // The option pattern needs value to be the last attribute and the text to contain no
            // '<'. Both value and text are decoded.
            var select = Regex.Match(Html, "<select [^>]*id=\"ctl00_MainContent_" + id + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
            return Regex.Matches(select.Groups[1].Value, "<option (?:selected=\"selected\" )?value=\"([^\"]*)\">([^<]*)</option>").Cast<Match>()
                .Select(m => new KeyValuePair<string, string>(WebUtility.HtmlDecode(m.Groups[1].Value), WebUtility.HtmlDecode(m.Groups[2].Value))).ToList();
        }

        /// <summary>
        /// The report codes of lstReportType, in page order.
        /// </summary>
        public List<string> Reports() { return Options("lstReportType").Select(o => o.Key).ToList(); }
    }
}
