/*
 * Runs the file-writing reports end to end against the shared site. Each test starts from an empty
 * database with no features granted and seeds a branch tree, two sections and three challans. It
 * then adds its own deductions or audit rows, signs in, previews a report, and reads back the
 * downloaded text or Excel file. Excel replies are opened with NPOI's HSSF reader and every cell
 * is read as a string, so layout and number formatting are both pinned. Months are judged against
 * financial year 2019, so January is expected to be titled 2020 and April 2019.
 */
using System.IO;
using System.Linq;
using System.Text;
using Jalsano.WebLicense;
using NPOI.HSSF.UserModel;
using Xunit;

namespace Site.Tests
{
    /// <summary>The reports that write text files and fill Excel templates from the database.</summary>
    [Collection("site")]
    public class FileReportTests
    {
        private readonly Site site;

        public FileReportTests(Site site)
        {
            this.site = site;
            // xUnit builds a new instance of this class per test while one Site serves the whole
            // collection. Without Reset, rows and grants from one test would carry into the next.
            site.Reset();
            // Branch 1 is the root ZO, 2 a region under it, and 3 and 4 branches under 2. Only 1,
            // 3 and 4 have a TAN, which the csi list test relies on. Challans 1 and 2 fall in May
            // 2019 and challan 3 in June.
            site.Sql("INSERT INTO Branch (ID, Code, Name, ParentID, BranchType, TAN) VALUES (1, '0001', 'Head Office', NULL, 'ZO', 'MUMH00001A'), " +
                     "(2, '0100', 'Region North', 1, 'RO', NULL), (3, '1001', 'Branch A', 2, 'BR', 'DELB00003C'), (4, '1002', 'Branch B', 2, 'BR', 'DELB00004D');" +
                     "INSERT INTO Section VALUES (1, '194A'), (2, '194C');" +
                     "INSERT INTO Challan (ID, BranchID, BSRCode, SerialNo, PaidDate, Amount) VALUES " +
                     "(1, 3, '0510001', '11', '2019-05-07', 700), (2, 4, '0510002', '12', '2019-05-08', 900), (3, 3, '0510003', '13', '2019-06-07', 50);");
        }

        private static HSSFWorkbook Workbook(Reply reply)
        {
            // Parses the reply body as an .xls workbook. A reply holding an HTML page instead
            // fails to parse here.
            return new HSSFWorkbook(new MemoryStream(reply.Body));
        }

        private static string Cell(HSSFWorkbook workbook, string sheet, int row, int column)
        {
            // Rows are 1-based as a spreadsheet shows them and columns 0-based, so Cell(w, s, 3,
            // 0) is cell A3. A missing row or cell throws rather than returning null.
            return workbook.GetSheet(sheet).GetRow(row - 1).GetCell(column).StringCellValue;
        }

        [Fact]
        public void ToBeRemittedListsTheDeductionsThatNoChallanRemits()
        {
            // Deduction 1 is in May with no challan. Deduction 2 is remitted by challan 1, and
            // deduction 3 falls in July, outside May to June, so only deduction 1 is expected.
            site.Sql("INSERT INTO Deduction (ID, BranchID, FormID, SectionID, AccountNo, CustomerName, PAN, AmountPaid, TDSRate, TDSAmount, DeductionDate, ChallanID) VALUES " +
                     "(1, 3, 2, 1, 'AC1', 'Ravi', 'ABCDE1234F', 5000, 10, 500, '2019-05-10', NULL), " +
                     "(2, 3, 2, 1, 'AC2', 'Mira', 'ABCDE5678G', 7000, 10, 700, '2019-05-11', 1), " +
                     "(3, 4, 2, 2, 'AC3', 'Anil', 'ABCDE9999H', 3000, 2, 60, '2019-07-02', NULL);");
            var browser = new Browser(site).SignIn("user");
            browser.Preview("14", "ddlMonthFrom=5", "ddlMonthTo=6");

            // Trimming the byte order mark and trailing line breaks leaves exactly one line:
            // fields joined by '|', the date as dd/MM/yyyy and amounts to two decimals.
            var lines = Encoding.UTF8.GetString(browser.Download().Body).Trim('\uFEFF', '\r', '\n').Split('\n');
            Assert.Equal(new[] { "1001|AC1|Ravi|ABCDE1234F|194A|10/05/2019|5000.00|500.00" }, lines);
            // The report is also expected on disk under UserFiles/2019-20/1/TextReport.
            Assert.True(File.Exists(Path.Combine(site.Root, "UserFiles", "2019-20", "1", "TextReport", "ToBeRemitted.txt")));
        }

        [Fact]
        public void ChallanRemittanceFillsItsTemplateWithTheBranchesTheRoleMaySee()
        {
            // Both deductions use challan 1, and 500 plus 200 gives 700, the challan's own amount.
            // The expected row shows 700.00 in both amount columns.
            site.Sql("INSERT INTO Deduction (ID, BranchID, FormID, SectionID, AmountPaid, TDSRate, TDSAmount, DeductionDate, ChallanID) VALUES " +
                     "(1, 3, 2, 1, 5000, 10, 500, '2019-05-01', 1), (2, 3, 2, 1, 2000, 10, 200, '2019-05-02', 1);");
            site.Host.Grant("2019", new[] { Access.Reports });

            var user = new Browser(site).SignIn("user", branch: 3, parent: 2);
            user.Preview("57", "ddlMonth=5");
            // A user at branch 3 is expected to see only branch 3's May challan, as one data row.
            var workbook = Workbook(user.Download());
            Assert.Equal("for May 2019", Cell(workbook, "Challan Remittance Report", 3, 0));
            Assert.Equal("Branch Code", Cell(workbook, "Challan Remittance Report", 6, 0));
            Assert.Equal(new[] { "1001", "0510001", "11", "07/05/2019", "700.00", "700.00" },
                         new[] { 0, 1, 2, 3, 4, 5 }.Select(c => Cell(workbook, "Challan Remittance Report", 7, c)));
            // GetRow is 0-based, so index 7 is the eighth row, just below the single data row. Its
            // absence shows branch 4's challan 2 is left out.
            Assert.Null(workbook.GetSheet("Challan Remittance Report").GetRow(7));

            var superAdmin = new Browser(site).SignIn("superadmin", branch: 3, parent: 2);
            superAdmin.Preview("57", "ddlMonth=5");
            workbook = Workbook(superAdmin.Download());
            // The super admin, signed in at the same branch, also gets branch 4's challan 2 in the
            // next row.
            Assert.Equal("1002", Cell(workbook, "Challan Remittance Report", 8, 0));

            // January falls in the second calendar year of financial year 2019.
            site.Sql("INSERT INTO Challan (ID, BranchID, BSRCode, SerialNo, PaidDate, Amount) VALUES (4, 3, '0510004', '14', '2020-01-07', 10);");
            // Download left Html holding the file, so the page is fetched again before Form can
            // find fields to post back.
            user.Request("GET", Browser.ReportsPage);
            user.Preview("57", "ddlMonth=1");
            Assert.Equal("for January 2020", Cell(Workbook(user.Download()), "Challan Remittance Report", 3, 0));
        }

        [Fact]
        public void WriteExcelDropsTheSheetsLeftEmptyAndWritesTheTitle()
        {
            site.Sql("INSERT INTO Deduction (ID, BranchID, FormID, SectionID, AccountNo, CustomerName, PAN, AmountPaid, TDSRate, TDSAmount, DeductionDate, ChallanID) VALUES " +
                     "(1, 3, 2, 2, 'AC1', 'Ravi', 'ABCDE1234F', 5000, 2, 100, '2019-05-10', 1), (2, 4, 2, 1, 'AC2', 'Mira', 'ABCDE5678G', 1000, 10, 100, '2019-06-10', NULL);" +
                     "INSERT INTO AuditTrail VALUES (1, 1, '2019-05-20', 'clerk1', 'Edited', 1, 4000, 10, 400);");
            site.Host.Grant("2019", new[] { Access.Reports });
            var browser = new Browser(site).SignIn("branchadmin");
            // hdnBranchID -1 posts no chosen branch.
            browser.Preview("58", "ddlMonth=5", "hdnBranchID=-1");
            var workbook = Workbook(browser.Download());
            // A single sheet is left, so the template's sheets that received no rows are dropped.
            Assert.Equal(1, workbook.NumberOfSheets);
            Assert.Equal("for May 2019", Cell(workbook, "Deduction Audit Report", 3, 0));
            Assert.Equal("1001", Cell(workbook, "Deduction Audit Report", 6, 0));
            // Column 2 holds Region North, the parent of branch 1001, which is branch 3.
            Assert.Equal("Region North", Cell(workbook, "Deduction Audit Report", 6, 2));
            Assert.Equal("194A", Cell(workbook, "Deduction Audit Report", 6, 11));
            Assert.Equal("194C", Cell(workbook, "Deduction Audit Report", 6, 12));

            site.Sql("INSERT INTO AuditTrail VALUES (2, 1, '2020-01-20', 'clerk1', 'Edited', 1, 4000, 10, 400);");
            browser.Request("GET", Browser.ReportsPage);
            browser.Preview("58", "ddlMonth=1", "hdnBranchID=-1");
            Assert.Equal("for January 2020", Cell(Workbook(browser.Download()), "Deduction Audit Report", 3, 0));

            // Grant sets every feature, so Reports is now off and only ReconciliationReport is on
            // for 2019.
            site.Host.Grant("2019", new[] { Access.ReconciliationReport });
            browser = new Browser(site).SignIn("superadmin");
            // Quarter 1 holds both deductions, one per section, each with TDS of 100.
            browser.Preview("75", "ddlTDSRecReportQtr=1");
            workbook = Workbook(browser.Download());
            Assert.Equal("TDS Reconciliation Report for Quarter-1", Cell(workbook, "TDS Reconciliation Report", 1, 0));
            // Section 194A's deduction 2 has no challan, so its 100.00 sits in the fifth column.
            // Section 194C's deduction 1 has challan 1, so in the next row the split is reversed.
            Assert.Equal(new[] { "194A", "1", "100.00", "0.00", "100.00" }, new[] { 0, 1, 2, 3, 4 }.Select(c => Cell(workbook, "TDS Reconciliation Report", 2, c)));
            Assert.Equal(new[] { "194C", "1", "100.00", "100.00", "0.00" }, new[] { 0, 1, 2, 3, 4 }.Select(c => Cell(workbook, "TDS Reconciliation Report", 3, c)));
        }

        [Fact]
        public void MismatchListsTheDeductionsOffTheirRateForTheBranchesUnderABranchAdmin()
        {
            // At 10 percent, 5000 should deduct 500. RIGHT matches and SHORT's 450 does not. HEAD
            // is off its rate but at branch 1, outside region 2, and JUNE is off its rate but not
            // in May.
            site.Sql("INSERT INTO Deduction (ID, BranchID, FormID, SectionID, AccountNo, AmountPaid, TDSRate, TDSAmount, DeductionDate) VALUES " +
                     "(1, 3, 2, 1, 'RIGHT', 5000, 10, 500, '2019-05-10'), (2, 3, 2, 1, 'SHORT', 5000, 10, 450, '2019-05-11'), " +
                     "(3, 1, 2, 1, 'HEAD', 1000, 10, 90, '2019-05-12'), (4, 3, 2, 1, 'JUNE', 1000, 10, 90, '2019-06-12');");
            site.Host.Grant("2019", new[] { Access.Reports });
            // A branch admin at region 2 is expected to cover the branches under it and not the
            // head office.
            var browser = new Browser(site).SignIn("branchadmin", branch: 2, parent: 1);
            browser.Preview("56", "ddlMonth=5");

            var sheet = Workbook(browser.Download()).GetSheet("Mismatch Report");
            Assert.Equal("for May 2019", sheet.GetRow(2).GetCell(0).StringCellValue);
            Assert.Equal(new[] { "1001", "SHORT" }, new[] { 0, 1 }.Select(c => sheet.GetRow(7).GetCell(c).StringCellValue));
            // Column 8 shows 500.00, which is 5000 at 10 percent, not the 450 actually deducted.
            Assert.Equal("500.00", sheet.GetRow(7).GetCell(8).StringCellValue);
            // The ninth row is absent, so SHORT is the only row listed.
            Assert.Null(sheet.GetRow(8));

            // April opens financial year 2019.
            site.Sql("INSERT INTO Deduction (ID, BranchID, FormID, SectionID, AccountNo, AmountPaid, TDSRate, TDSAmount, DeductionDate) VALUES " +
                     "(5, 3, 2, 1, 'APRIL', 1000, 10, 90, '2019-04-12');");
            browser.Request("GET", Browser.ReportsPage);
            // Month 4 stays in calendar year 2019 because it opens the financial year.
            browser.Preview("56", "ddlMonth=4");
            Assert.Equal("for April 2019", Workbook(browser.Download()).GetSheet("Mismatch Report").GetRow(2).GetCell(0).StringCellValue);
        }

        [Fact]
        public void ThePanListTakesTheQuarterAndVerifyPanChecksEachPan()
        {
            // For quarter 1 only deduction 1 qualifies. Deduction 2 is in the quarter but has form
            // 1, and deduction 3 falls in July, in quarter 2. Deductions 4 and 5 are the only ones
            // in August.
            site.Sql("INSERT INTO Deduction (ID, BranchID, FormID, CustomerName, PAN, AmountPaid, TDSRate, TDSAmount, DeductionDate) VALUES " +
                     "(1, 3, 2, 'Ravi', 'ABCDE1234F', 100, 10, 10, '2019-06-30'), (2, 3, 1, 'Salary', 'SALAR1234Y', 100, 10, 10, '2019-05-01'), " +
                     "(3, 3, 2, 'Mira', 'QQQQQ9999Q', 100, 10, 10, '2019-07-01'), " +
                     "(4, 3, 2, 'Anil', 'ANILX12', 100, 10, 10, '2019-08-03'), (5, 3, 2, 'Gita', 'GGGGG1111G', 100, 10, 10, '2019-08-04');");
            var browser = new Browser(site).SignIn("user");
            browser.Preview("71", "ddlQuarter=1");
            // The PAN list body is just the one PAN, with no line break.
            Assert.Equal("ABCDE1234F", Encoding.UTF8.GetString(browser.Download().Body));

            browser.Request("GET", Browser.ReportsPage);
            // August of the signed-in financial year, 2019, whatever today's date.
            browser.Preview("39", "ddlMonth=8");
            var workbook = Workbook(browser.Download());
            // The seven-character PAN is marked Invalid, and the ten-character one in column 0 of
            // row 3 is marked Valid.
            Assert.Equal(new[] { "ANILX12", "Anil", "1001", "Invalid" }, new[] { 0, 1, 2, 3 }.Select(c => Cell(workbook, "PAN Data", 2, c)));
            Assert.Equal(new[] { "GGGGG1111G", "Valid" }, new[] { 0, 3 }.Select(c => Cell(workbook, "PAN Data", 3, c)));
        }

        [Fact]
        public void TheCsiListIsSentAtOnce()
        {
            var browser = new Browser(site).SignIn("user");
            var reply = browser.Preview("45");
            Assert.Contains("filename=csi.list", reply.Headers["Content-Disposition"]);
            // Report 45 answers with the file itself, not a page with a link. Each branch TAN sits
            // on its own line ending in \n, sorted rather than in branch-id order, and branch 2
            // has no TAN to list.
            Assert.Equal("DELB00003C\nDELB00004D\nMUMH00001A\n", reply.Text);
        }

        [Fact]
        public void AnEmptyResultGivesTheReportsMessage()
        {
            site.Host.Grant("2019", new[] { Access.Reports });
            var browser = new Browser(site).SignIn("user");
            // No challan falls in September, so report 57 answers with an alert and no download
            // link.
            browser.Preview("57", "ddlMonth=9");
            Assert.Equal("No records to print", browser.Alert());
            Assert.Null(browser.Link("hlinkDownloadFile"));

            site.Host.Grant("2019", new Access[0]);
            browser = new Browser(site).SignIn("user");
            browser.Preview("12", "ddlMonth=9");
            // With nothing granted, report 12 is expected to answer an empty month with a
            // differently worded message.
            Assert.Equal("No Record(s)Found", browser.Alert());
        }
    }
}
