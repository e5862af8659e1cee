<%@ Page Language="C#" MasterPageFile="~/SaralTDS.master" Inherits="Reports_InternetScrollDirectTaxes" Title="Reports" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
<style type="text/css">tr.input { display: none; }</style>
<script type="text/javascript">
    // The input rows that each report reads; "a/b" is a for date-wise and b for month-wise.
    var reportRows = {
        "0": "rowDate", "1": "rowDateWise rowDate/rowMonth", "4": "rowMonthRange", "5": "rowQuarter", "6": "rowFromTo",
        "7": "rowMonthRange", "8": "rowMonthRange", "9": "rowFromTo", "10": "rowFromTo", "11": "rowFromTo",
        "12": "rowMonth", "13": "rowDate", "14": "rowMonthRange", "15": "rowDate", "16": "rowDate rowDetailed",
        "17": "rowMonth rowDetailed", "18": "rowFromTo", "22": "rowDate", "23": "rowEmployee", "25": "rowMonth rowZORO",
        "27": "rowDateWise rowFromTo/rowMonth", "29": "rowDeductor", "30": "rowEReturn rowQuarter", "31": "rowMonth",
        "32": "rowQuarter", "33": "rowQuarter", "34": "rowURN rowDeductionDate", "35": "rowPaymentDate", "37": "rowQuarter",
        "38": "rowDeductionDate", "39": "rowMonth", "40": "rowDataAudit rowFromTo", "41": "rowForm3CD",
        "42": "rowMonth rowZORO rowSection", "43": "rowMonth rowZORO rowSection", "44": "rowMonth",
        "46": "rowFromTo rowQuarter rowSection", "47": "rowMonth rowDeductionWise", "48": "rowMonth rowEntered",
        "49": "rowMonth", "50": "rowMonth", "51": "rowMonth", "52": "rowMonth rowZORO rowSection", "53": "rowChallanPaidDate",
        "54": "rowChallanPaidDate", "55": "rowChallanPaidDate", "56": "rowMonth", "57": "rowMonth", "58": "rowMonth rowZORO",
        "59": "rowMonth", "60": "rowFromTo", "61": "rowTraces", "62": "rowImport", "64": "rowCU", "65": "rowSFITDS",
        "66": "rowMonth", "67": "rowQuarter", "69": "rowQuarter", "70": "rowCuMonth", "71": "rowQuarter", "72": "rowFromTo rowLD",
        "73": "rowLD", "74": "rowQuarter", "75": "rowTDSRec", "76": "rowFrm27", "77": "rowFromTo", "78": "row197", "79": "rowCDDD"
    };

    function selectedRows(mode) {
        var list = document.getElementById('<%= lstReportType.ClientID %>');
        var monthWise = mode == 2 || document.getElementById('<%= rbtnMonthWise.ClientID %>').checked;
        var rows = (reportRows[list.value] || "").split(" ");
        for (var i = 0; i < rows.length; i++)
            if (rows[i].indexOf("/") >= 0) rows[i] = rows[i].split("/")[monthWise ? 1 : 0];
        return rows;
    }

    // Shows the input rows of the selected report (mode 2: report 1 month-wise).
    function DisplayControls(mode) {
        var rows = selectedRows(mode);
        for (var i = 0; i < rows.length; i++)
            if (rows[i]) document.getElementById(rows[i]).style.display = "table-row";
    }

    // Hides the input rows that the selected report does not read.
    function HideControls() {
        var rows = selectedRows(1), all = document.querySelectorAll("tr.input");
        for (var i = 0; i < all.length; i++)
            if (rows.indexOf(all[i].id) < 0) all[i].style.display = "none";
    }

    // Disables the TRACES report's branch code, form and quarter while another report is selected.
    function Disable_Traces_Report() {
        var disabled = document.getElementById('<%= lstReportType.ClientID %>').value != "61";
        var inputs = document.querySelectorAll("#rowTraces input[type=text], #rowTraces select");
        for (var i = 0; i < inputs.length; i++) inputs[i].disabled = disabled;
    }

    function ReportChanged() {
        HideControls();
        DisplayControls(1);
        Disable_Traces_Report();
    }

    // Copies the chosen section name(s) into the section text box.
    function SetSection() {
        var list = document.getElementById('<%= cmbTaxSection.ClientID %>'), names = [];
        for (var i = 0; i < list.options.length; i++)
            if (list.options[i].selected) names.push(list.options[i].text);
        document.getElementById('<%= txtSection.ClientID %>').value = names.join(",");
    }

    function SetBranch(list) {
        document.getElementById('<%= hdnBranchID.ClientID %>').value = list.value;
    }
</script>
<asp:HiddenField ID="hdnIsSuperAdmin" runat="server" />
<asp:HiddenField ID="hdnIsChildBranch" runat="server" />
<asp:HiddenField ID="hdnFinYear" runat="server" />
<asp:HiddenField ID="hdnBranchID" runat="server" Value="-1" />
<table class="inputs">
    <tr>
        <td>Report</td>
        <td>
            <asp:ListBox ID="lstReportType" runat="server" Rows="15" onchange="ReportChanged();" OnSelectedIndexChanged="lstReportType_SelectedIndexChanged">
                    <asp:ListItem Value="0" Text="Internet Scroll Direct Taxes" />
                    <asp:ListItem Value="1" Text="Direct Taxes" />
                    <asp:ListItem Value="2" Text="Branch Details (1)" />
                    <asp:ListItem Value="3" Text="Branch Details (2)" />
                    <asp:ListItem Value="4" Text="Finacle Imported Without Deductor Details" />
                    <asp:ListItem Value="5" Text="TDS Greater Than Paid Amount" />
                    <asp:ListItem Value="6" Text="Remittance" />
                    <asp:ListItem Value="7" Text="Payment Details (1)" />
                    <asp:ListItem Value="8" Text="Payment Details (2)" />
                    <asp:ListItem Value="9" Text="TDS Details (2)" />
                    <asp:ListItem Value="10" Text="TDS Details (1)" />
                    <asp:ListItem Value="11" Text="TDS Details (0)" />
                    <asp:ListItem Value="12" Text="Deductions From Finacle (Text File)" />
                    <asp:ListItem Value="13" Text="Remittance Made (Text File)" />
                    <asp:ListItem Value="14" Text="To Be Remitted (Text File)" />
                    <asp:ListItem Value="15" Text="TDS Month Wise" />
                    <asp:ListItem Value="16" Text="Report 0116" />
                    <asp:ListItem Value="17" Text="Report 0117" />
                    <asp:ListItem Value="18" Text="Report 0118" />
                    <asp:ListItem Value="19" Text="Report 0119" />
                    <asp:ListItem Value="20" Text="Report 0120" />
                    <asp:ListItem Value="21" Text="Report 0121" />
                    <asp:ListItem Value="22" Text="Report 0122" />
                    <asp:ListItem Value="23" Text="Report 0123" />
                    <asp:ListItem Value="24" Text="Report 0124" />
                    <asp:ListItem Value="25" Text="Report 0125" />
                    <asp:ListItem Value="26" Text="Report 0126" />
                    <asp:ListItem Value="27" Text="Report 0127" />
                    <asp:ListItem Value="28" Text="Report 0128" />
                    <asp:ListItem Value="29" Text="Deductor Information" />
                    <asp:ListItem Value="39" Text="Verify PAN" />
                    <asp:ListItem Value="40" Text="Data Audit Details" />
                    <asp:ListItem Value="41" Text="Form 3CD 34(a) / 34(b)" />
                    <asp:ListItem Value="42" Text="Deduction Register (Form 26Q)" />
                    <asp:ListItem Value="43" Text="Challan Register" />
                    <asp:ListItem Value="45" Text="CSI TAN List" />
                    <asp:ListItem Value="53" Text="BA 799 Report" />
                    <asp:ListItem Value="54" Text="BA 798 Report" />
                    <asp:ListItem Value="55" Text="BA 797 Report" />
                    <asp:ListItem Value="63" Text="TAN list for TDS Certificate Extraction" />
                    <asp:ListItem Value="71" Text="PAN list for Form16A Generation" />
            </asp:ListBox>
        </td>
    </tr>
    <tr class="input" id="rowDateWise"><td></td><td>
        <asp:RadioButton ID="rbtnDateWise" runat="server" GroupName="DateMonth" Text="Date wise" Checked="true" onclick="ReportChanged();" />
        <asp:RadioButton ID="rbtnMonthWise" runat="server" GroupName="DateMonth" Text="Month wise" onclick="ReportChanged();" /></td></tr>
    <tr class="input" id="rowDate"><td>Date (dd/mm/yyyy)</td><td><asp:TextBox ID="txtSelectDate" runat="server" /></td></tr>
    <tr class="input" id="rowMonth"><td>Month</td><td><asp:DropDownList ID="ddlMonth" runat="server"><asp:ListItem Value="-1" Text="Select" /><asp:ListItem Value="4" Text="April" /><asp:ListItem Value="5" Text="May" /><asp:ListItem Value="6" Text="June" /><asp:ListItem Value="7" Text="July" /><asp:ListItem Value="8" Text="August" /><asp:ListItem Value="9" Text="September" /><asp:ListItem Value="10" Text="October" /><asp:ListItem Value="11" Text="November" /><asp:ListItem Value="12" Text="December" /><asp:ListItem Value="1" Text="January" /><asp:ListItem Value="2" Text="February" /><asp:ListItem Value="3" Text="March" /></asp:DropDownList></td></tr>
    <tr class="input" id="rowMonthRange"><td>From month</td><td><asp:DropDownList ID="ddlMonthFrom" runat="server"><asp:ListItem Value="4" Text="April" /><asp:ListItem Value="5" Text="May" /><asp:ListItem Value="6" Text="June" /><asp:ListItem Value="7" Text="July" /><asp:ListItem Value="8" Text="August" /><asp:ListItem Value="9" Text="September" /><asp:ListItem Value="10" Text="October" /><asp:ListItem Value="11" Text="November" /><asp:ListItem Value="12" Text="December" /><asp:ListItem Value="1" Text="January" /><asp:ListItem Value="2" Text="February" /><asp:ListItem Value="3" Text="March" /></asp:DropDownList>
        To month <asp:DropDownList ID="ddlMonthTo" runat="server"><asp:ListItem Value="4" Text="April" /><asp:ListItem Value="5" Text="May" /><asp:ListItem Value="6" Text="June" /><asp:ListItem Value="7" Text="July" /><asp:ListItem Value="8" Text="August" /><asp:ListItem Value="9" Text="September" /><asp:ListItem Value="10" Text="October" /><asp:ListItem Value="11" Text="November" /><asp:ListItem Value="12" Text="December" /><asp:ListItem Value="1" Text="January" /><asp:ListItem Value="2" Text="February" /><asp:ListItem Value="3" Text="March" /></asp:DropDownList></td></tr>
    <tr class="input" id="rowQuarter"><td>Quarter</td><td><asp:DropDownList ID="ddlQuarter" runat="server"><asp:ListItem Value="1" Text="Q1" /><asp:ListItem Value="2" Text="Q2" /><asp:ListItem Value="3" Text="Q3" /><asp:ListItem Value="4" Text="Q4" /></asp:DropDownList></td></tr>
    <tr class="input" id="rowFromTo"><td>From date (dd/mm/yyyy)</td><td><asp:TextBox ID="txtFromDate" runat="server" />
        To date <asp:TextBox ID="txtToDate" runat="server" /></td></tr>
    <tr class="input" id="rowDetailed"><td></td><td>
        <asp:RadioButton ID="rbtnDetailed" runat="server" GroupName="Detailed" Text="Detailed" Checked="true" />
        <asp:RadioButton ID="rbtnSummary" runat="server" GroupName="Detailed" Text="Summary" /></td></tr>
    <tr class="input" id="rowEmployee"><td></td><td>
        <asp:RadioButton ID="rbtnEmployee" runat="server" GroupName="Employee" Text="Employee" Checked="true" />
        <asp:RadioButton ID="rbtnNonEmployee" runat="server" GroupName="Employee" Text="Non-employee" /></td></tr>
    <tr class="input" id="rowZORO"><td>ZO / RO</td><td><asp:DropDownList ID="ddlZOROBranches" runat="server" onchange="SetBranch(this);" /></td></tr>
    <tr class="input" id="rowDeductor"><td>Search by</td><td>
        <asp:DropDownList ID="ddlDeductorType" runat="server"><asp:ListItem Value="1" Text="TAN" /><asp:ListItem Value="2" Text="Name" /><asp:ListItem Value="3" Text="Branch Code" /></asp:DropDownList>
        <asp:TextBox ID="txtSearchText" runat="server" /></td></tr>
    <tr class="input" id="rowEReturn"><td>Form</td><td>
        <asp:RadioButtonList ID="rdbeReturnInfo" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="1" Text="24Q" Selected="True" /><asp:ListItem Value="2" Text="26Q" /><asp:ListItem Value="3" Text="27Q" /></asp:RadioButtonList></td></tr>
    <tr class="input" id="rowURN"><td></td><td>
        <asp:RadioButtonList ID="rdbURNDetails" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="1" Text="Details" Selected="True" /><asp:ListItem Value="2" Text="Summary" /></asp:RadioButtonList></td></tr>
    <tr class="input" id="rowDeductionDate"><td>Deduction date (dd/mm/yyyy)</td><td><asp:TextBox ID="txtDeductionDate" runat="server" /></td></tr>
    <tr class="input" id="rowPaymentDate"><td>Payment date (dd/mm/yyyy)</td><td><asp:TextBox ID="txtPaymentDate" runat="server" /></td></tr>
    <tr class="input" id="rowDataAudit"><td>Audit type</td><td><asp:DropDownList ID="ddlDataAuditType" runat="server" /></td></tr>
    <tr class="input" id="rowForm3CD"><td></td><td>
        <asp:RadioButton ID="rbtnForm3CD34a" runat="server" GroupName="Form3CD" Text="34(a)" Checked="true" />
        <asp:RadioButton ID="rbtnForm3CD34b" runat="server" GroupName="Form3CD" Text="34(b)" /></td></tr>
    <tr class="input" id="rowSection"><td><asp:Label ID="lblSection" runat="server" Text="Section" /></td><td>
        <asp:ListBox ID="cmbTaxSection" runat="server" SelectionMode="Multiple" Rows="6" />
        <asp:TextBox ID="txtSection" runat="server" ReadOnly="true" /></td></tr>
    <tr class="input" id="rowDeductionWise"><td></td><td>
        <asp:RadioButton ID="rdbDeductionWise" runat="server" GroupName="ChallanNotCreated" Text="Deduction wise" Checked="true" />
        <asp:RadioButton ID="rdbBranchWise" runat="server" GroupName="ChallanNotCreated" Text="Branch wise" /></td></tr>
    <tr class="input" id="rowEntered"><td></td><td>
        <asp:RadioButton ID="rbtnEntered" runat="server" GroupName="Vendor" Text="Entered" Checked="true" />
        <asp:RadioButton ID="rbtnNotEntered" runat="server" GroupName="Vendor" Text="Not entered" /></td></tr>
    <tr class="input" id="rowChallanPaidDate"><td>Challan paid date (dd/mm/yyyy)</td><td><asp:TextBox ID="txtChallanPaidDate" runat="server" /></td></tr>
    <tr class="input" id="rowTraces"><td>Branch code</td><td><asp:TextBox ID="txtTraces_BranchCode" runat="server" />
        Form <asp:DropDownList ID="ddlTraces_Form" runat="server"><asp:ListItem Value="0" Text="All" /><asp:ListItem Value="1" Text="24Q" /><asp:ListItem Value="2" Text="26Q" /><asp:ListItem Value="3" Text="27Q" /></asp:DropDownList>
        Quarter <asp:DropDownList ID="ddlTraces_Quarter" runat="server"><asp:ListItem Value="0" Text="All" /><asp:ListItem Value="1" Text="Q1" /><asp:ListItem Value="2" Text="Q2" /><asp:ListItem Value="3" Text="Q3" /><asp:ListItem Value="4" Text="Q4" /></asp:DropDownList>
        <asp:RadioButton ID="rdbTxt" runat="server" GroupName="TracesFile" Text="Text" Checked="true" />
        <asp:RadioButton ID="rdbXls" runat="server" GroupName="TracesFile" Text="Excel" /></td></tr>
    <tr class="input" id="rowImport"><td>TRACES logins (.txt)</td><td><asp:FileUpload ID="fileUpload" runat="server" />
        <asp:Button ID="btnImportTraces" runat="server" Text="Import File" OnClick="btnImportTraces_Click" />
        <asp:HyperLink ID="hlinkErrorFile" runat="server" Text="Error list" Target="_blank" Visible="false" /></td></tr>
    <tr class="input" id="rowCU"><td>Branch code</td><td><asp:TextBox ID="txtCU_BranchCode" runat="server" />
        <asp:DropDownList ID="ddlCU_ReportType" runat="server"><asp:ListItem Value="0" Text="Branch" /><asp:ListItem Value="1" Text="Parent" /></asp:DropDownList></td></tr>
    <tr class="input" id="rowSFITDS"><td>Branch code</td><td><asp:TextBox ID="txtSFITDSBranchCode" runat="server" />
        From (dd/mm/yyyy) <asp:TextBox ID="txtSFITDSFromDate" runat="server" /> To <asp:TextBox ID="txtSFITDSToDate" runat="server" /></td></tr>
    <tr class="input" id="rowCuMonth"><td>Month</td><td><asp:DropDownList ID="ddlCuMonth" runat="server"><asp:ListItem Value="4" Text="April" /><asp:ListItem Value="5" Text="May" /><asp:ListItem Value="6" Text="June" /><asp:ListItem Value="7" Text="July" /><asp:ListItem Value="8" Text="August" /><asp:ListItem Value="9" Text="September" /><asp:ListItem Value="10" Text="October" /><asp:ListItem Value="11" Text="November" /><asp:ListItem Value="12" Text="December" /><asp:ListItem Value="1" Text="January" /><asp:ListItem Value="2" Text="February" /><asp:ListItem Value="3" Text="March" /></asp:DropDownList>
        Reference no. <asp:TextBox ID="txtCU_ReferenceNo" runat="server" /></td></tr>
    <tr class="input" id="rowLD"><td>Branch codes</td><td><asp:TextBox ID="txtLD_BranchCodes" runat="server" /> TANs <asp:TextBox ID="txtLD_TanLists" runat="server" /></td></tr>
    <tr class="input" id="rowTDSRec"><td>Quarter</td><td><asp:DropDownList ID="ddlTDSRecReportQtr" runat="server"><asp:ListItem Value="0" Text="Select" /><asp:ListItem Value="1" Text="Q1" /><asp:ListItem Value="2" Text="Q2" /><asp:ListItem Value="3" Text="Q3" /><asp:ListItem Value="4" Text="Q4" /></asp:DropDownList></td></tr>
    <tr class="input" id="rowFrm27"><td>Quarter</td><td><asp:DropDownList ID="ddlFrm27DedQuarter" runat="server"><asp:ListItem Value="1" Text="Q1" /><asp:ListItem Value="2" Text="Q2" /><asp:ListItem Value="3" Text="Q3" /><asp:ListItem Value="4" Text="Q4" /></asp:DropDownList>
        Country <asp:DropDownList ID="ddlCountries" runat="server" /> Tax rate <asp:TextBox ID="txtTaxRate" runat="server" /></td></tr>
    <tr class="input" id="row197"><td>Branch code</td><td><asp:TextBox ID="txt197CertificateBranchCode" runat="server" />
        Certificate no. <asp:TextBox ID="txt197CertificateCertificateNo" runat="server" /></td></tr>
    <tr class="input" id="rowCDDD"><td>Customer / reference</td><td><asp:TextBox ID="txtCDandDDCust" runat="server" /> PAN <asp:TextBox ID="txtCDandDDPan" runat="server" />
        Form <asp:DropDownList ID="ddlCDandForm" runat="server"><asp:ListItem Value="1" Text="24Q" /><asp:ListItem Value="2" Text="26Q" /><asp:ListItem Value="3" Text="27Q" /></asp:DropDownList>
        Quarter <asp:DropDownList ID="ddlCDandDDQuarter" runat="server"><asp:ListItem Value="1" Text="Q1" /><asp:ListItem Value="2" Text="Q2" /><asp:ListItem Value="3" Text="Q3" /><asp:ListItem Value="4" Text="Q4" /></asp:DropDownList></td></tr>
    <tr>
        <td></td>
        <td><asp:Button ID="btnPreview" runat="server" Text="Preview" OnClick="btnPreview_Click" />
            <asp:HyperLink ID="hlinkDownloadFile" runat="server" Text="Download file" Visible="false" />
            <asp:Label ID="lblSelectedRpt" runat="server" /></td>
    </tr>
</table>
</asp:Content>
