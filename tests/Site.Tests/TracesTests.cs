/*
 * Drives the site as a signed-in super admin to import TRACES login files and build the TRACES
 * report, then checks the results in the database, on disk and in the downloaded text and Excel
 * files. The constructor resets the shared site, grants the 2019 licence and seeds a head office
 * with two branches, codes 1001 and 1002, which the import files name. Import posts the upload
 * form. The report test imports a login first, because each report row must carry that login
 * encrypted again.
 */
using System.IO;
using System.Linq;
using System.Text;
using Jalsano.TDS.BusinessObjects;
using Jalsano.WebLicense;
using NPOI.HSSF.UserModel;
using Xunit;

namespace Site.Tests
{
    /// <summary>The TRACES login import (62) and the TRACES report (61), which the licence gives a super admin.</summary>
    [Collection("site")]
    public class TracesTests
    {
        private readonly Site site;

        public TracesTests(Site site)
        {
            this.site = site;
            // Reset runs before the grant and the inserts so that every test seeds the same three
            // branches; IDs 3 and 4 are the rows the import updates and the report data refers to.
            site.Reset();
            site.Host.Grant("2019", new[] { Access.CallerDesktopModule });
            site.Sql("INSERT INTO Branch (ID, Code, Name, ParentID, BranchType, TAN) VALUES (1, '0001', 'Head Office', NULL, 'ZO', 'MUMH00001A'), " +
                     "(3, '1001', 'Branch A', 1, 'BR', 'DELB00003C'), (4, '1002', 'Branch B', 1, 'BR', 'DELB00004D');");
        }

        /// <summary>
        /// Each call signs in afresh, so a second import runs in a new session. The upload field
        /// carries the file name and its content joined by '|'.
        /// </summary>
        private Browser Import(string fileName, string text)
        {
            var browser = new Browser(site).SignIn("superadmin");
            browser.Post("lstReportType=62", "btnImportTraces=Import File", "fileUpload=" + fileName + "|" + text);
            return browser;
        }

        [Fact]
        public void AnImportWithErrorsWritesTheErrorList()
        {
            // Each line breaks one rule: 9999 matches no branch, the second line's user name is a
            // single space, and the third line has only two 'µ'-separated columns.
            var browser = Import("logins.txt", "9999µuser1µpass1\n1001µ µpass2\n1001µuser3\n");

            var link = browser.Link("hlinkErrorFile");
            Assert.Equal(@"..\UserFiles\2019-20\1\TracesImport\Error_List.html", link);
            // The link is relative and uses backslashes, so the leading "..\" is cut and the
            // slashes turned round, giving UserFiles/2019-20/1/TracesImport/Error_List.html under
            // the site root.
            var html = File.ReadAllText(Path.Combine(site.Root, link.Substring(3).Replace('\\', '/')));
            // Newlines and the spaces before cells are stripped so that the first error's row
            // number, column and message can be matched as one string.
            Assert.Contains("<td>1</td><td>Branch Code</td><td>9999 Branch Code doesn't exist</td>", html.Replace("\n", "").Replace(" <td>", "<td>").Replace("> <", "><"));
            Assert.Contains("User Name cannot be blank", html);
            Assert.Contains("Cannot have more or less than 3 columns", html);
            Assert.False(File.Exists(Path.Combine(site.Root, "UserFiles", "2019-20", "1", "TracesImport", "logins.txt")));
            // ifnull turns the NULL that group_concat gives when no branch has a name into "", so
            // this proves no login from the failed file was stored.
            Assert.Equal("", site.Sql("SELECT ifnull(group_concat(TRACESACNAME), '') FROM Branch"));
        }

        [Fact]
        public void AGoodImportStoresTheLoginsAndAnotherFileIsRefused()
        {
            var browser = Import("logins.txt", "1001µtraceuser1µSecret#1\n1002µtraceuser2µPass2\n");
            Assert.Equal("File Imported successfully...", browser.Alert());
            Assert.Equal("traceuser1|traceuser2", site.Sql("SELECT group_concat(TRACESACNAME, '|') FROM Branch WHERE ID IN (3, 4)"));
            // The stored password must not hold the plain text that was imported.
            Assert.DoesNotContain("Secret#1", site.Sql("SELECT TRACESACPWD FROM Branch WHERE ID = 3"));
            Assert.False(File.Exists(Path.Combine(site.Root, "UserFiles", "2019-20", "1", "TracesImport", "logins.txt")));

            // A .csv name is refused by its extension alone, even though its content has three
            // columns.
            Assert.Equal("Please select only .txt file", Import("logins.csv", "1001µaµb\n").Alert());
        }

        [Fact]
        public void TheTracesReportListsEachReturnWithItsLoginEncryptedAgain()
        {
            Import("logins.txt", "1001µtraceuser1µSecret#1\n");
            site.Sql("INSERT INTO EReturn VALUES (1, 3, 2, 1, 'ACK123', '2019-07-20', 1), (2, 3, 2, 1, 'ACK456', '2019-08-01', 1), (3, 4, 1, 2, 'ACK789', '2019-10-01', 0);" +
                     "INSERT INTO Challan (ID, BranchID, EReturnID, BSRCode, SerialNo, PaidDate, Amount) VALUES (1, 3, 1, '0510001', '7', '2019-05-07', 700);" +
                     "INSERT INTO Deduction (ID, BranchID, FormID, PAN, AmountPaid, TDSRate, TDSAmount, DeductionDate, ChallanID) VALUES " +
                     "(1, 3, 2, 'AAAAA1111A', 5000, 10, 500, '2019-05-01', 1), (2, 3, 2, 'BBBBB2222B', 1500, 10, 150, '2019-05-01', 1), " +
                     "(3, 3, 2, 'CCCCC3333C', 300, 10, 30, '2019-05-01', 1), (4, 3, 2, 'DDDDD4444D', 200, 10, 20, '2019-05-01', 1);");

            var browser = new Browser(site).SignIn("superadmin");
            browser.Preview("61", "TracesFile=rdbTxt");
            Assert.Null(browser.Alert());
            // The text file is decoded as UTF-8, its leading byte-order mark is dropped and it is
            // split on 'µ'.
            var fields = Encoding.UTF8.GetString(browser.Download().Body).Trim('\uFEFF').Split('µ');
            // Challan serial '7' appears as "00007" and amounts get two decimals. Only three PAN
            // and amount pairs come before the login, so the fourth deductee, DDDDD4444D, is not
            // among these fields.
            Assert.Equal(new[] { "1001", "2", "1", "DELB00003C", "2019", "ACK456", "0", "0510001", "07-May-2019", "00007", "700.00", "1", "0",
                                 "AAAAA1111A", "500.00", "BBBBB2222B", "150.00", "CCCCC3333C", "30.00" }, fields.Take(19));
            AssertLogin(fields[19], fields[20]);

            // The reports page is reloaded before the next preview, as after each preview in these
            // tests.
            browser.Request("GET", Browser.ReportsPage);
            browser.Preview("61", "TracesFile=rdbXls");
            // The Excel file carries the same row, with the form shown as "26Q" where the text
            // file has "2".
            var sheet = new HSSFWorkbook(new MemoryStream(browser.Download().Body)).GetSheet("Traces Data");
            var row = Enumerable.Range(0, 21).Select(c => sheet.GetRow(1).GetCell(c).StringCellValue).ToArray();
            Assert.Equal(new[] { "1001", "26Q", "1", "DELB00003C", "2019", "ACK456", "0", "0510001" }, row.Take(8));
            Assert.Equal("CCCCC3333C", row[17]);
            AssertLogin(row[19], row[20]);
            // Row index 1 is the only data row in the sheet.
            Assert.Null(sheet.GetRow(2));

            // With only two deductees the third's fields stay, empty, before the login.
            site.Sql("DELETE FROM Deduction WHERE ID > 2;");
            browser.Request("GET", Browser.ReportsPage);
            browser.Preview("61", "TracesFile=rdbTxt");
            fields = Encoding.UTF8.GetString(browser.Download().Body).Trim('\uFEFF').Split('µ');
            // Fields 15 to 18 are the second deductee's PAN and amount, then the third's two empty
            // slots, so the login stays at fields 19 and 20.
            Assert.Equal(new[] { "BBBBB2222B", "150.00", "", "" }, fields.Skip(15).Take(4));
            AssertLogin(fields[19], fields[20]);
        }

        // The user name field is the row's key followed by the name encrypted under its first four characters.
        private static void AssertLogin(string userName, string password)
        {
            var key = userName.Substring(0, 4);
            // The rest of the field must decrypt under that key to the imported user name, and the
            // password field under the same key.
            Assert.Equal("traceuser1", BasePage.Decrypt_Query_String_TRACES(userName.Substring(4), key));
            Assert.Equal("Secret#1", BasePage.Decrypt_Query_String_TRACES(password, key));
        }
    }
}
