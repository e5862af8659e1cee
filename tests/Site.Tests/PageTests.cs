/*
 * Checks what the Reports page shows once a person has signed in. It covers the hidden fields,
 * lists and theme for each role, how the features granted per year add and remove report codes,
 * and a postback that fails on a bad date. SiteCollection places these tests and FileReportTests
 * in one xUnit collection, so they share a single Site and do not run in parallel. Each test
 * resets the site and seeds a chain of three branches: head office 1, region 2 and branch 3.
 */
using System.IO;
using System.Linq;
using Jalsano.WebLicense;
using Xunit;

namespace Site.Tests
{
    /// <summary>
    /// ICollectionFixture makes xUnit create one Site for every class in the "site" collection and
    /// dispose it after the last of them.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site> { }

    /// <summary>Signing in and opening the Reports page; the licence rules that shape its list; the postback.</summary>
    [Collection("site")]
    public class PageTests
    {
        private readonly Site site;

        public PageTests(Site site)
        {
            this.site = site;
            site.Reset();
            site.Sql("INSERT INTO Branch (ID, Code, Name, ParentID, BranchType) VALUES " +
                     "(1, '0001', 'Head Office', NULL, 'ZO'), (2, '0100', 'Region North', 1, 'RO'), (3, '1001', 'Branch A', 2, 'BR');");
        }

        [Fact]
        public void EachRoleOpensThePageWithItsListsFilled()
        {
            foreach (var role in new[] { "user", "branchadmin", "superadmin" })
            {
                // Branch 3 has a parent, and the child-branch flag is expected to be 1 for every
                // role.
                var browser = new Browser(site).SignIn(role, branch: 3, parent: 2);
                Assert.Equal(200, browser.Last.Status);
                Assert.Contains(">Administration -> Reports<", browser.Html);
                Assert.Contains("href=\"/App_Themes/Standard/Standard.css\"", browser.Html);
                var form = browser.Form();
                Assert.Equal(role == "superadmin" ? "1" : "0", form["ctl00$MainContent$hdnIsSuperAdmin"]);
                Assert.Equal("1", form["ctl00$MainContent$hdnIsChildBranch"]);
                Assert.Equal("2019", form["ctl00$MainContent$hdnFinYear"]);
                Assert.Equal("-1", form["ctl00$MainContent$hdnBranchID"]);

                var reports = browser.Reports();
                // Codes 63 and 71 are expected for every role except superadmin.
                Assert.Equal(role != "superadmin", reports.Contains("63"));
                Assert.Equal(role != "superadmin", reports.Contains("71"));
                Assert.True(new[] { "0", "1", "29", "39", "40", "43", "45", "53", "55" }.All(reports.Contains));
                Assert.Equal("0", form["ctl00$MainContent$lstReportType"]);

                // Only the ZO and RO branches, 1 and 2, follow the -1 Select entry. Branch 3, a
                // BR, is left out.
                Assert.Equal(new[] { "-1:Select", "1:Head Office", "2:Region North" },
                             browser.Options("ddlZOROBranches").Select(o => o.Key + ":" + o.Value));
                Assert.Equal(new[] { "1:Deduction Edited", "2:Deduction Deleted", "3:Challan Edited", "4:Challan Deleted" },
                             browser.Options("ddlDataAuditType").Select(o => o.Key + ":" + o.Value));
                // DisplayControls(1) is looked for only in the part of the page after
                // __EVENTVALIDATION.
                Assert.Contains("DisplayControls(1);", browser.Html.Substring(browser.Html.IndexOf("__EVENTVALIDATION")));
            }

            // Without da.set the data-audit report is taken out of the list.
            var daSet = Path.Combine(site.Root, "da.set");
            // The file is renamed rather than deleted, and the finally block restores it so later
            // tests on the shared site still find it.
            File.Move(daSet, daSet + ".off");
            try { Assert.DoesNotContain("40", new Browser(site).SignIn("user").Reports()); }
            finally { File.Move(daSet + ".off", daSet); }
        }

        [Fact]
        public void ALaterFeatureReplacesTheListsOfAnEarlierOne()
        {
            site.Host.Grant("2019", new[] { Access.Reports, Access.ChallanCorrection });
            var reports = new Browser(site).SignIn("user").Reports();

            // ChallanCorrection's lists win: 57 (added by Reports) is absent, 65 is there, and 3 (removed by Reports) stays.
            Assert.DoesNotContain("57", reports);
            Assert.Contains("65", reports);
            Assert.Contains("3", reports);
            // Code 42 is also expected to be gone under this combination of features.
            Assert.DoesNotContain("42", reports);
        }

        [Fact]
        public void ChallanCorrectionAddsByRoleAndYear()
        {
            site.Host.Grant("2019", new[] { Access.ChallanCorrection });
            // Granting the feature for both years lets the same role be compared across 2019 and
            // 2014.
            site.Host.Grant("2014", new[] { Access.ChallanCorrection });

            var branchAdmin = new Browser(site).SignIn("branchadmin").Reports();
            Assert.Contains("30", branchAdmin);
            Assert.DoesNotContain("31", branchAdmin);
            // A branch admin gets 30 but neither 31 nor 2.
            Assert.DoesNotContain("2", branchAdmin);

            var superAdmin = new Browser(site).SignIn("superadmin").Reports();
            Assert.True(new[] { "30", "31", "32", "33", "61", "62", "77", "78", "79" }.All(superAdmin.Contains));
            Assert.Equal("Traces Report", new Browser(site).SignIn("superadmin").Options("lstReportType").Single(o => o.Key == "61").Value);

            var before2015 = new Browser(site).SignIn("superadmin", year: "2014").Reports();
            // Signed in for 2014, 33 is still added but 61 is not.
            Assert.Contains("33", before2015);
            Assert.DoesNotContain("61", before2015);
        }

        [Fact]
        public void UploadCustomerMasterLoadsTheCountriesAndTheTaxRateOfTheYear()
        {
            site.Host.Grant("2019", new[] { Access.UploadCustomerMaster });
            // Granting both years lets the prefilled tax rate be compared: 31.20 for 2019 and
            // 30.90 for 2020.
            site.Host.Grant("2020", new[] { Access.UploadCustomerMaster });

            var browser = new Browser(site).SignIn("superadmin");
            var countries = browser.Options("ddlCountries");
            Assert.Equal("-1", countries[0].Key);
            Assert.True(countries.Count > 112);
            // The list has over 112 entries, and the entry at index 112 (counting the -1 entry at
            // 0) is expected to be the one preselected.
            Assert.Equal(countries[112].Key, browser.Form()["ctl00$MainContent$ddlCountries"]);
            Assert.Equal("31.20", browser.Form()["ctl00$MainContent$txtTaxRate"]);
            Assert.True(new[] { "34", "35", "36", "37", "38", "76" }.All(browser.Reports().Contains));

            Assert.Equal("30.90", new Browser(site).SignIn("superadmin", year: "2020").Form()["ctl00$MainContent$txtTaxRate"]);
        }

        [Fact]
        public void RequiredAmountLoadsTheSectionsThatDeductionsUse()
        {
            site.Sql("INSERT INTO Section VALUES (1, '194A'), (2, '194C'), (3, '194H');" +
                     "INSERT INTO Deduction (ID, BranchID, FormID, SectionID, AmountPaid, TDSRate, TDSAmount, DeductionDate) VALUES " +
                     "(1, 3, 2, 2, 1000, 1, 10, '2019-05-02'), (2, 3, 2, 1, 1000, 10, 100, '2019-05-02');");
            site.Host.Grant("2019", new[] { Access.RequiredAmt });

            var browser = new Browser(site).SignIn("user");
            // Section 194H has no deduction, so only 194A and 194C follow the All entry.
            Assert.Equal(new[] { "-1:All", "1:194A", "2:194C" }, browser.Options("cmbTaxSection").Select(o => o.Key + ":" + o.Value));
            Assert.True(new[] { "32", "46", "47", "48", "49", "59" }.All(browser.Reports().Contains));
        }

        [Fact]
        public void PreviewPostsBackThroughTheCompressedViewStateAndAlertsABadDate()
        {
            var browser = new Browser(site).SignIn("user");
            // An empty txtSelectDate makes the page fail to parse a date. The expectation is that
            // the exception text comes back as an alert with status 200, not as an error page.
            browser.Preview("0", "txtSelectDate=");

            Assert.Equal(200, browser.Last.Status);
            Assert.Contains("not recognized as a valid DateTime", browser.Alert());
            // The view state travels in a field named __VSTATE, which Form scrapes and Post sends
            // back as is.
            Assert.Contains("name=\"__VSTATE\"", browser.Html);
            Assert.Equal("0", browser.Form()["ctl00$MainContent$lstReportType"]);
        }
    }
}
