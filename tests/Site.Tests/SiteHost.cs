/*
 * Hosts a copy of the site inside the test process. Site copies the web folders to a temporary
 * root, builds a fresh SQLite database with the sqlite3 shell, and creates an ASP.NET application
 * domain holding a Host. Tests call Host across that domain boundary. Process wraps each call in a
 * Request whose overrides feed the verb, path, body, content type and cookie to HttpRuntime, then
 * gather status, headers and body into a serializable Reply that is copied back. Grant edits the
 * licence inside that domain, and Reset clears the database and every feature for 2014, 2019 and
 * 2020.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using Jalsano;
using Jalsano.WebLicense;

namespace Site.Tests
{
    [Serializable]
    public class Reply
    {
        public int Status;
        public byte[] Body;
        public Dictionary<string, string> Headers = new Dictionary<string, string>();
        /// <summary>
        /// Decodes the body as UTF-8 whatever the content type. Headers keeps one value per name.
        /// </summary>
        public string Text { get { return Encoding.UTF8.GetString(Body); } }
    }

    /// <summary>Runs inside the site's application domain: requests and the licence that a test sets.</summary>
    public class Host : MarshalByRefObject
    {
        /// <summary>
        /// Returning null keeps the remote Host alive for the whole run, so its proxy does not
        /// expire between tests.
        /// </summary>
        public override object InitializeLifetimeService() { return null; }

        public Reply Process(string verb, string page, string query, byte[] body, string contentType, string cookie)
        {
            var request = new Request(page, query, verb, body, contentType, cookie);
            HttpRuntime.ProcessRequest(request);
            // ProcessRequest may finish on another thread, so the call waits for EndOfRequest to
            // set Done. After two minutes it returns whatever Reply holds, whose Body may still be
            // null.
            request.Done.WaitOne(TimeSpan.FromMinutes(2));
            return request.Reply;
        }

        /// <summary>Leaves the licence of the year granting just the given features.</summary>
        public void Grant(string year, Access[] features)
        {
            // Changes the live licence object of the year. Every Access value is set, turning off
            // all those not listed, so a grant replaces the year's features instead of adding to
            // them.
            var controls = ApplicationHelper.Current.License.Features[year].AccessControls;
            foreach (Access access in Enum.GetValues(typeof(Access)))
                controls[access] = Array.IndexOf(features, access) >= 0;
        }
    }

    internal class Request : SimpleWorkerRequest
    {
        private readonly string page, verb, contentType, cookie;
        private readonly byte[] body;
        private readonly MemoryStream output = new MemoryStream();
        public readonly Reply Reply = new Reply();
        public readonly ManualResetEvent Done = new ManualResetEvent(false);

        public Request(string page, string query, string verb, byte[] body, string contentType, string cookie)
            : base(page, query, TextWriter.Null)
        {
            // A null body becomes empty, so Content-Length reports 0.
            this.page = page; this.verb = verb; this.body = body ?? new byte[0]; this.contentType = contentType; this.cookie = cookie;
        }

        public override string GetHttpVerbName() { return verb; }
        /// <summary>
        /// The page is served at the application root "/" and mapped to the same relative path
        /// under the site folder.
        /// </summary>
        public override string GetUriPath() { return "/" + page; }
        public override string GetFilePath() { return "/" + page; }
        public override string GetPathInfo() { return ""; }
        public override string GetFilePathTranslated() { return Path.Combine(HttpRuntime.AppDomainAppPath, page); }
        /// <summary>
        /// The whole body is handed over preloaded, so the runtime never asks to read more of it.
        /// </summary>
        public override byte[] GetPreloadedEntityBody() { return body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }

        public override string GetKnownRequestHeader(int index)
        {
            switch (index)
            {
                case HeaderContentType: return contentType;
                case HeaderContentLength: return body.Length.ToString();
                case HeaderCookie: return cookie;
                default: return base.GetKnownRequestHeader(index);
            }
        }

        public override void SendStatus(int statusCode, string statusDescription) { Reply.Status = statusCode; }
        /// <summary>
        /// Known headers are turned into their names, so every header lands in Headers by name, and
        /// a repeated header keeps only its last value.
        /// </summary>
        public override void SendKnownResponseHeader(int index, string value) { SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value); }
        public override void SendUnknownResponseHeader(string name, string value) { Reply.Headers[name] = value; }
        public override void SendResponseFromMemory(byte[] data, int length) { output.Write(data, 0, length); }
        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            var bytes = File.ReadAllBytes(filename);
            // A negative length means to the end of the file: a 10-byte file sent from offset 4
            // with length -1 writes 10 - 4 = 6 bytes, bytes 4 to 9.
            output.Write(bytes, (int)offset, (int)(length < 0 ? bytes.Length - offset : length));
        }

        public override void EndOfRequest()
        {
            // Body is filled before Done is set, so the thread waiting in Process never reads it
            // unfilled.
            Reply.Body = output.ToArray();
            Done.Set();
        }
    }

    /// <summary>A copy of the site in a temporary folder with a fresh database, hosted in its own application domain.</summary>
    public class Site : IDisposable
    {
        public readonly string Root;
        public readonly Host Host;

        public Site()
        {
            // Walks up from the test assembly's folder to the first folder holding Web.config, and
            // uses it as the source.
            var source = Path.GetDirectoryName(typeof(Site).Assembly.Location);
            while (!File.Exists(Path.Combine(source, "Web.config")))
                source = Path.GetDirectoryName(source);
            // A new folder per Site keeps parallel or leftover copies apart.
            Root = Path.Combine(Path.GetTempPath(), "tds-site-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);
            foreach (var item in new[] { "Web.config", "SaralTDS.master", "da.set", "Reports", "Download", "stubs", "Templates", "Customization", "App_Themes", "App_Data", "bin" })
                Copy(Path.Combine(source, item), Path.Combine(Root, item));
            // The test assembly goes into bin so the new application domain can load Host and
            // Request.
            File.Copy(typeof(Site).Assembly.Location, Path.Combine(Root, "bin", Path.GetFileName(typeof(Site).Assembly.Location)), true);
            // A database copied with App_Data is dropped and rebuilt from schema.sql before the
            // host starts.
            File.Delete(Path.Combine(Root, "App_Data", "tds.db"));
            ResetDatabase();
            Host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", Root);
        }

        private static void Copy(string from, string to)
        {
            // A file overwrites any existing copy. Anything else is treated as a folder and copied
            // entry by entry, recursing into subfolders.
            if (File.Exists(from)) { File.Copy(from, to, true); return; }
            Directory.CreateDirectory(to);
            foreach (var entry in Directory.GetFileSystemEntries(from))
                Copy(entry, Path.Combine(to, Path.GetFileName(entry)));
        }

        /// <summary>An empty database made from the schema, and a licence that grants nothing.</summary>
        public void Reset()
        {
            ResetDatabase();
            foreach (var year in new[] { "2014", "2019", "2020" })
                Host.Grant(year, new Access[0]);
        }

        private void ResetDatabase()
        {
            var db = Path.Combine(Root, "App_Data", "tds.db");
            // Deleting first lets sqlite3 create an empty file, so the schema runs with nothing
            // left over.
            File.Delete(db);
            Sql(File.ReadAllText(Path.Combine(Root, "App_Data", "schema.sql")));
        }

        /// <summary>Runs SQL with the sqlite3 shell and returns what it printed.</summary>
        public string Sql(string sql)
        {
            var start = new ProcessStartInfo("sqlite3", "\"" + Path.Combine(Root, "App_Data", "tds.db") + "\"")
            { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            using (var process = Process.Start(start))
            {
                process.StandardInput.Write(sql);
                // Closing standard input ends the script, so the shell runs it and exits.
                process.StandardInput.Close();
                var output = process.StandardOutput.ReadToEnd();
                var error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                // A nonzero exit throws with sqlite3's error text, so a bad seed statement fails
                // the test where it runs.
                if (process.ExitCode != 0) throw new InvalidOperationException(error);
                return output.Trim();
            }
        }

        public void Dispose()
        {
            // An IOException, such as a file still held by the site's domain, leaves the folder
            // behind without failing the run.
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}
