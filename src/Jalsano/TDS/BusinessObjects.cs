using System;
using System.Collections.Generic;

namespace Jalsano.TDS.BusinessObjects
{
    public enum FormType
    {
        Form24Q = 1,
        Form26Q = 2
    }

    /// <summary>A tax section, or a BGL code, as the report inputs list them.</summary>
    public class TDSRate
    {
        public int SectionID { get; set; }
        public string SectionName { get; set; }
        public int BGLCodeID { get; set; }
        public string BGLCode { get; set; }
    }

    /// <summary>A zonal or regional office.</summary>
    public class ZOROBranch
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    /// <summary>One audited change of a deduction: its values before and after.</summary>
    public class AuditTrailSB
    {
        public string BranchCode { get; set; }
        public string TAN { get; set; }
        public string ROName { get; set; }
        public string AuditStatus { get; set; }
        public DateTime LastAuditDate { get; set; }
        public string EditedBy { get; set; }
        public int RecordSerialNo { get; set; }
        public string AccountNo { get; set; }
        public string CustomerName { get; set; }
        public string PAN { get; set; }
        public string Form { get; set; }
        public string OriginalSection { get; set; }
        public string LastModifiedSection { get; set; }
        public decimal OriginalPaymentMade { get; set; }
        public decimal LastModifiedPaymentMade { get; set; }
        public decimal OriginalTDSRate { get; set; }
        public decimal LastModifiedTDSRate { get; set; }
        public decimal OriginalTDSAmount { get; set; }
        public decimal LastModifiedTDSAmount { get; set; }
    }

    public static class GlobalValues
    {
        /// <summary>The key that the branches' TRACES passwords are stored under.</summary>
        public static string ReportsISDT()
        {
            return "TDS-Reports-ISDT";
        }
    }
}

namespace Jalsano.TDS.BusinessObjects.Company
{
    /// <summary>One imported TRACES login; the property order is the column order of the import table.</summary>
    public class CompanyBranch_For_Traces
    {
        public string BranchCode { get; set; }
        public string TRACESACNAME { get; set; }
        public string TRACESACPWD { get; set; }
    }

    public class Company_Traces_List
    {
        public List<CompanyBranch_For_Traces> Traces_List { get; set; }
    }
}
