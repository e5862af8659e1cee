/*
 * A licence that starts empty and grants nothing until an access is set. ApplicationHelper.Current
 * holds one shared License, whose features are looked up by a financial-year string. For each
 * Access value, that year's access list tells whether it is granted. Looking up a year that is not
 * there creates and stores an empty entry, so a lookup returns an object rather than null.
 */
using System.Collections.Generic;
using Jalsano.WebLicense.BusinessObjects;

namespace Jalsano
{
    /// <summary>The application's licence. None is installed here, so it grants nothing.</summary>
    public class ApplicationHelper
    {
        /// <summary>
        /// This instance is static, so any grant set on it is seen by every request in the
        /// application.
        /// </summary>
        public static ApplicationHelper Current { get; } = new ApplicationHelper();

        public License License { get; } = new License();
    }
}

namespace Jalsano.WebLicense
{
    /// <summary>The licensed features that the Reports page asks for.</summary>
    public enum Access
    {
        BGLCode, BGLIntegration, CallerDesktopModule, Challan281, ChallanCorrection, ClearTrax,
        CustomerInterestDetails, Declaration, DeductionPartyDetailsReport, DownloadCustomerMaster,
        ExtraReports, FormSixteenA, ManualChallanMaintenance, ManualPayment, ReconciliationReport,
        ReportType, Reports, Reports_Import_Traces, RequiredAmt, SaraltdsReconciliation,
        SaraltdsReconciliationv1, SaraltdsViewDeducteeWise, SarnativeReconciliation, StarTax, StarTrax,
        TeamViewerSystemInformation, TracesAnalytics, TracesCompliance, TracesIntegration,
        TracesReconciliation, UploadCustomerMaster, VerifyPan, ViewTracesReport
    }
}

namespace Jalsano.WebLicense.BusinessObjects
{
    using Jalsano.WebLicense;

    public class License
    {
        public LicenseFeatures Features { get; } = new LicenseFeatures();
    }

    /// <summary>The features of each financial year; a year the licence does not name has none.</summary>
    public class LicenseFeatures
    {
        private readonly Dictionary<string, LicenseFeature> years = new Dictionary<string, LicenseFeature>();

        public LicenseFeature this[string financialYear]
        {
            get
            {
                LicenseFeature feature;
                // A Dictionary rejects null keys, so a null year is stored under the empty string
                // and shares that entry. Reading a year that is not there adds it.
                if (!years.TryGetValue(financialYear ?? "", out feature))
                    years[financialYear ?? ""] = feature = new LicenseFeature();
                return feature;
            }
        }
    }

    public class LicenseFeature
    {
        public AccessControlList AccessControls { get; } = new AccessControlList();
    }

    public class AccessControlList
    {
        private readonly HashSet<Access> granted = new HashSet<Access>();

        public bool this[Access access]
        {
            // An access that was never set reads as false. Setting Access.Reports to true and then
            // reading it gives true, and setting it to false removes it again.
            get { return granted.Contains(access); }
            set { if (value) granted.Add(access); else granted.Remove(access); }
        }
    }
}
