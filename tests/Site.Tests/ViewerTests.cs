/*
 * Checks, as a signed-in plain user, that previewing a report number sends the viewer the matching
 * report name and inputs, that a month report without a month stops at an alert, and that Download
 * serves the files reports write. The constructor resets the site and seeds head office 1, region
 * 2 and branch 3 with code 1001. The register test chooses that region and the download test
 * expects that code in its output. Tests that need a licence grant add it before signing in, and a
 * second preview on the same browser first reloads the reports page.
 */
using System.IO;
using System.Text;
using Jalsano.WebLicense;
using Xunit;

namespace Site.Tests
{
    /// <summary>Preview hands each viewer report its key and the inputs, encrypted; Download sends the files that reports write.</summary>
    [Collection("site")]
    public class ViewerTests
    {
        private readonly Site site;

        public ViewerTests(Site site)
        {
            this.site = site;
            site.Reset();
            site.Sql("INSERT INTO Branch (ID, Code, Name, ParentID, BranchType) VALUES (1, '0001', 'Head Office', NULL, 'ZO'), " +
                     "(2, '0100', 'Region North', 1, 'RO'), (3, '1001', 'Branch A', 2, 'BR');");
        }

        [Fact]
        public void ADateReportOpensTheViewerWithTheDate()
        {
            var browser = new Browser(site).SignIn("user");
            browser.Preview("0", "txtSelectDate=15/05/2019");

            var viewer = browser.Viewer();
            Assert.Equal("InternetScrollDirectTaxes", viewer["rpt"]);
            Assert.Equal("15/05/2019", viewer["fromDate"]);
            // A count of 2 means report 0 sends only the report name and the date, nothing else.
            Assert.Equal(2, viewer.Count);
        }

        [Fact]
        public void DirectTaxesSendsTheDateOrTheMonth()
        {
            var browser = new Browser(site).SignIn("user");
            browser.Preview("1", "txtSelectDate=03/06/2019", "DateMonth=rbtnDateWise");
            var viewer = browser.Viewer();
            Assert.Equal("DirectTaxes", viewer["rpt"]);
            Assert.Equal("03/06/2019", viewer["fromDate"]);
            // "value" tells the viewer which input to read: "0" for a date, "1" for a month.
            Assert.Equal("0", viewer["value"]);

            browser.Request("GET", Browser.ReportsPage);
            browser.Preview("1", "ddlMonth=7", "DateMonth=rbtnMonthWise");
            // A month-wise preview writes DisplayControls(2) into the page, so the month controls
            // are shown again.
            Assert.Contains("DisplayControls(2);", browser.Html);
            viewer = browser.Viewer();
            Assert.Equal("7", viewer["month"]);
            Assert.Equal("1", viewer["value"]);
            // Month-wise, the date is left out of the viewer's inputs entirely.
            Assert.False(viewer.ContainsKey("fromDate"));
        }

        [Fact]
        public void FromToAndQuarterReportsSendTheirInputs()
        {
            var browser = new Browser(site).SignIn("user");
            browser.Preview("6", "txtFromDate=01/05/2019", "txtToDate=31/05/2019");
            var viewer = browser.Viewer();
            Assert.Equal("Remittance", viewer["rpt"]);
            Assert.Equal("01/05/2019", viewer["fromDate"]);
            Assert.Equal("31/05/2019", viewer["toDate"]);

            browser.Request("GET", Browser.ReportsPage);
            browser.Preview("5", "ddlQuarter=3");
            viewer = browser.Viewer();
            Assert.Equal("TDSGreaterThanPaidAmount", viewer["rpt"]);
            Assert.Equal("3", viewer["quarterID"]);

            // The challan report sends its dates as they are, the fourth quarter's too.
            site.Host.Grant("2019", new[] { Access.RequiredAmt });
            browser = new Browser(site).SignIn("user");
            browser.Preview("46", "ddlQuarter=4");
            // For the 2019 year the fourth quarter is January to March 2020. These dates go into
            // the page's open call as they are, in day/Mon/year form, rather than through the
            // viewer's encrypted inputs.
            Assert.Contains("&fromDate=01/Jan/2020&toDate=31/Mar/2020','Reports')", browser.Html);
        }

        [Fact]
        public void DeductionRegisterSendsTheChosenSectionBranchAndMonth()
        {
            site.Sql("INSERT INTO BGLCode VALUES (7, '9876-TDS payable'), (8, '5432-Interest');");
            site.Host.Grant("2019", new[] { Access.BGLCode });
            var browser = new Browser(site).SignIn("user");
            // The option value is the text before the hyphen, so '5432-Interest' gives 5432. It
            // comes first even though its ID of 8 is the higher one.
            Assert.Equal("5432", browser.Options("cmbTaxSection")[0].Value);

            // The register takes its section from txtSection (9876), not from the chosen BGL ID 7,
            // and its branch from the region, ID 2.
            browser.Preview("42", "ddlMonth=5", "ddlZOROBranches=2", "hdnBranchID=2", "cmbTaxSection=7", "txtSection=9876");
            var viewer = browser.Viewer();
            Assert.Equal("DeductionRegisterFENNORIX", viewer["rpt"]);
            Assert.Equal("Form26Q", viewer["FormNo"]);
            Assert.Equal("5", viewer["month"]);
            Assert.Equal("2", viewer["branchId"]);
            Assert.Equal("9876", viewer["sectionNames"]);
        }

        [Fact]
        public void AMonthReportWithoutAMonthAsksForOne()
        {
            var browser = new Browser(site).SignIn("user");
            // -1 is the unchosen month. The preview alerts and opens no window.
            browser.Preview("25", "ddlMonth=-1");
            Assert.Equal("Select Month", browser.Alert());
            Assert.DoesNotContain("window.open", browser.Html);
        }

        [Fact]
        public void DownloadSendsAFileByItsPathOrItsSitePathAndElse404()
        {
            site.Sql("INSERT INTO Deduction (ID, BranchID, FormID, AccountNo, CustomerName, PAN, URN, AmountPaid, TDSRate, TDSAmount, DeductionDate, ImportDate) " +
                     "VALUES (1, 3, 2, 'AC1', 'Ravi', 'ABCDE1234F', 'U-77', 5000, 10, 500, '2019-05-10', '2019-05-11');");
            var browser = new Browser(site).SignIn("user");

            // Report 12 writes the month's deductions to DedFromFinacle.txt, which Download then
            // sends. Each line is pipe-separated and starts with the branch code, account, name
            // and PAN.
            browser.Preview("12", "ddlMonth=5");
            Assert.Null(browser.Alert());
            var file = browser.Download();
            Assert.Equal(200, file.Status);
            Assert.Contains("filename=\"DedFromFinacle.txt\"", file.Headers["Content-Disposition"]);
            Assert.Contains("1001|AC1|Ravi|ABCDE1234F", Encoding.UTF8.GetString(file.Body));

            site.Host.Grant("2019", new[] { Access.UploadCustomerMaster });
            browser = new Browser(site).SignIn("user");
            // The URN file is named after the deduction date as day, month and year, so 10/05/2019
            // gives URNDetails_10052019.txt. Its line holds URN, branch code, PAN, name and the
            // two amounts.
            browser.Preview("34", "rdbURNDetails=1", "txtDeductionDate=10/05/2019");
            var link = browser.Link("hlinkDownloadFile");
            file = browser.Download();
            Assert.Equal(200, file.Status);
            Assert.Contains("filename=\"URNDetails_10052019.txt\"", file.Headers["Content-Disposition"]);
            Assert.Contains("U-77|1001|ABCDE1234F|Ravi|5000.00|500.00", Encoding.UTF8.GetString(file.Body));

            File.Delete(Path.Combine(site.Root, "UserFiles", "2019-20", "1", "URNDetails_10052019.txt"));
            // Once the file is deleted, the same download query answers 404 instead of sending
            // anything.
            Assert.Equal(404, browser.Request("GET", "Download/Download.aspx", link.Substring(link.IndexOf('?') + 1)).Status);
        }
    }
}
