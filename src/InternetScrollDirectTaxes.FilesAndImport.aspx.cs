/*
 * Code-behind for a reports page. It works out month and financial-year dates from the session's
 * FinYear, where a financial year runs from April to the next March. It fills NPOI .xls templates
 * from DataSets through the shared hssfworkbook field: InitializeWorkbook loads the template,
 * WriteExcel fills it, and WriteToFile overwrites the file. It stores view state compressed in a
 * custom hidden field. The import button reads an uploaded .txt of delimited three-field lines
 * twice. The first pass checks every line. If any check fails, the errors become an HTML report
 * made by XSLT; otherwise each line is built into a record with its third field encrypted and
 * handed to the company facade.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.IO.Compression;
using System.Data;
using Jalsano.Framework;
using Jalsano.TDS.BusinessObjects;
using Jalsano.TDS.BusinessLayer.Facade;
using Jalsano.Framework.Utils;
using Jalsano.Security.BusinessObjects;
using Jalsano.WebLicense.BusinessObjects;
using Jalsano.WebLicense.BusinessLayer.Facade;
using Jalsano.TDS.BusinessLayer.SimpleFacades;
using NPOI.HSSF.UserModel;

using Jalsano.TDS.BusinessObjects.Company;
using Jalsano.Security.BusinessObjects.Validation;
using System.Reflection;

using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

public partial class Reports_InternetScrollDirectTaxes : BasePage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Appends strMesg to the file at strPath and creates the file if it is absent. With lastLine
    /// true nothing follows the text, so the file does not end with a line break. The if/else is
    /// the single statement governed by the using, so the writer is disposed after either branch.
    /// </summary>
    private void WriteToFile(string strMesg, string strPath, bool lastLine)
    {
        using (StreamWriter sw = new StreamWriter(strPath, true))

            if (lastLine == false)
            {
                sw.WriteLine(strMesg);

            }
            else
            {
                sw.Write(strMesg);
            }


    }

    /// <summary>
    /// Creates the directory only when it is missing. Callers build nested paths one level at a
    /// time, calling this for each level.
    /// </summary>
    private void CreateFolder(string path)
    {
        if (!System.IO.Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path);
        }
    }
    /// <summary>
    /// Opens the file in append mode, writes one line and closes the file again on every call.
    /// </summary>
    private void WriteCSITANFile(string strMesg, string strPath)
    {
        using (StreamWriter sw = new StreamWriter(strPath, true))
        {
            sw.WriteLine(strMesg);
        }
    }
    /// <summary>
    /// True when value lies between 1 April of FinYear and 31 March of the next year. For example,
    /// FinYear 2023 accepts 2023-04-01 through 2024-03-31 00:00. A value on 31 March with a later
    /// time of day compares greater and returns false.
    /// </summary>
    private bool ValidateDate(DateTime value)
    {
        // Convert.ToInt32 throws FormatException when FinYear is not numeric, so the check needs a
        // numeric session value.
        int finYear = Convert.ToInt32(SessionHelper.Current.FinYear);
        DateTime firstDateOfYear = new DateTime(finYear, 4, 1);
        DateTime lastDateOfYear = new DateTime(finYear + 1, 3, 31);
        if (value >= firstDateOfYear && value <= lastDateOfYear)
            return true;
        else
            return false;
    }
    /// <summary>
    /// Returns the first day of a month inside the financial year. Months "1" to "3" fall in the
    /// year after FinYear, and "4" to "12" fall in FinYear itself. With FinYear 2023, "2" gives 1
    /// Feb 2024 and "4" gives 1 Apr 2023. Any other string, such as "01", matches no case and
    /// returns DateTime.Now.
    /// </summary>
    private DateTime GetFromDate(String month)
    {
        DateTime date = DateTime.Now;
        switch (month)
        {
            case "1":
                date = new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear) + 1, 1, 1);
                break;
            case "2":
                date = new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear) + 1, 2, 1);
                break;
            case "3":
                date = new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear) + 1, 3, 1);
                break;
            case "4":
                date = new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear), 4, 1);
                break;
            case "5":
                date = new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear), 5, 1);
                break;
            case "6":
                date = new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear), 6, 1);
                break;
            case "7":
                date = new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear), 7, 1);
                break;
            case "8":
                date = new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear), 8, 1);
                break;
            case "9":
                date = new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear), 9, 1);
                break;
            case "10":
                date = new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear), 10, 1);
                break;
            case "11":
                date = new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear), 11, 1);
                break;
            case "12":
                date = new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear), 12, 1);
                break;


        }
        return date;

    }
    private void GetZOROBranches()
    {
        Jalsano.TDS.BusinessLayer.Facade.TdsDataFacade facade = new Jalsano.TDS.BusinessLayer.Facade.TdsDataFacade();
        var dataSource = facade.GetZOROBranches();
        // Projects each branch to BranchID and BranchName so the names match DataTextField and
        // DataValueField set below.
        ddlZOROBranches.DataSource = dataSource.Select(ZORO => new { BranchID = ZORO.ID, BranchName = ZORO.Name });
        ddlZOROBranches.DataTextField = "BranchName";
        ddlZOROBranches.DataValueField = "BranchID";
        ddlZOROBranches.DataBind();
        // The "Select" item with value -1 is inserted after DataBind, because binding would
        // replace items added before it.
        ddlZOROBranches.Items.Insert(0, new ListItem("Select", "-1"));
    }

    /// <summary>
    /// Returns the last day of the month, using the same year split as GetFromDate. For example,
    /// with FinYear 2023, "2" gives 29 Feb 2024, and "11" gives 30 Nov 2023. An unmatched numeric
    /// month returns DateTime.Now.
    /// </summary>
    private DateTime GetToDate(String month)
    {
        DateTime date = DateTime.Now;
        // The leap-year test uses the calendar year the month falls in, FinYear + 1 for January to
        // March. Because this parse runs before the switch, a non-numeric month throws here.
        bool isLeapYear = DateTime.IsLeapYear(Convert.ToInt32(month) < 4 ? Convert.ToInt32(SessionHelper.Current.FinYear) + 1 : Convert.ToInt32(SessionHelper.Current.FinYear));

        switch (month)
        {
            case "1":
                date = new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear) + 1, 1, 31);
                break;
            case "2":
                date = isLeapYear ? new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear) + 1, 2, 29) : new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear) + 1, 2, 28);
                break;
            case "3":
                date = new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear) + 1, 3, 31);
                break;
            case "4":
                date = new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear), 4, 30);
                break;
            case "5":
                date = new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear), 5, 31);
                break;
            case "6":
                date = new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear), 6, 30);
                break;
            case "7":
                date = new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear), 7, 31);
                break;
            case "8":
                date = new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear), 8, 31);
                break;
            case "9":
                date = new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear), 9, 30);
                break;
            case "10":
                date = new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear), 10, 31);
                break;
            case "11":
                date = new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear), 11, 30);
                break;
            case "12":
                date = new DateTime(Convert.ToInt32(SessionHelper.Current.FinYear), 12, 31);
                break;

        }
        return date;

    }

    protected void lstReportType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Hides the download link when the report type changes, so a link from earlier output is
        // not offered for the new choice.
        hlinkDownloadFile.Visible = false;
    }
    /// <summary>
    /// Undoes SavePageStateToPersistenceMedium step by step, so the two methods must change
    /// together. The steps are: read __VSTATE, decode the base64, decompress, re-encode as base64,
    /// and deserialize. If the field is missing, Convert.FromBase64String(null) throws
    /// ArgumentNullException.
    /// </summary>
    protected override object LoadPageStateFromPersistenceMedium()
    {
        string viewState = Request.Form["__VSTATE"];
        byte[] vbyte = Convert.FromBase64String(viewState);
        vbyte = Compressor.Decompress(vbyte);

        // The true flag turns on MAC checking with ViewStateUserKey, and the key must be the same
        // one used when the state was saved.
        LosFormatter formatter = new LosFormatter(true, ViewStateUserKey);
        return formatter.Deserialize(Convert.ToBase64String(vbyte));
    }

    /// <summary>
    /// Serializes the state to a base64 string and decodes it back to bytes. It then compresses the
    /// bytes and re-encodes them as base64. The result goes into a hidden field named __VSTATE,
    /// which LoadPageStateFromPersistenceMedium reads.
    /// </summary>
    protected override void SavePageStateToPersistenceMedium(object viewState)
    {
        LosFormatter formatter = new LosFormatter(true, ViewStateUserKey);
        StringWriter writer = new StringWriter();
        formatter.Serialize(writer, viewState);
        string viewStateString = writer.ToString();

        byte[] vbyte = Convert.FromBase64String(viewStateString);
        vbyte = Compressor.Compress(vbyte);

        this.Page.ClientScript.RegisterHiddenField("__VSTATE", Convert.ToBase64String(vbyte));
    }
    /// <summary>
    /// Builds "01/MM/yyyy" for the first day of a month in the financial year. With FinYear 2023,
    /// month 3 gives "01/03/2024" and month 11 gives "01/11/2023". The month is not checked, so 13
    /// gives "01/13/2023".
    /// </summary>
    private String GetStartingDate(int month)
    {
        String finYear = String.Empty;
        int year = Convert.ToInt32(SessionHelper.Current.FinYear);
        switch (month)
        {
            case 1:
            case 2:
            case 3:
                finYear = (year + 1).ToString();
                break;
            default:
                finYear = (year).ToString();
                break;
        }
        return "01/" + month.ToString().PadLeft(2, '0') + "/" + finYear;
    }


    /// <summary>
    /// Writes the DATA column of each row as one line of filePath\fileName. It throws
    /// ArgumentException if the table has no DATA column.
    /// </summary>
    private void WriteText(DataTable dt, string filePath, string fileName)
    {
        filePath = filePath + "\\" + fileName;
        // Deleting the old file first makes the append-mode writer below start from an empty file.
        if (System.IO.File.Exists(filePath))
            System.IO.File.Delete(filePath);

        using (StreamWriter writer = new StreamWriter(filePath, true))
        {
            foreach (DataRow dr in dt.Rows)
            {
                writer.WriteLine(dr["DATA"].ToString());
            }
        }
    }

    /// <summary>
    /// Fills an .xls template in place: the file at outputFilePath is read as the template and then
    /// overwritten. allSheetInfo holds one ';'-separated entry per DataTable, each written as
    /// "sheetName,startRow,startCol". startRow is 1-based and startCol is 0-based, so "Data,5,0"
    /// puts the first data row in Excel row 5, column A.
    /// </summary>
    public void WriteExcel(
                                        DataSet ds,
                                        String outputFilePath,
                                        String allSheetInfo,
                                        bool flag,
                                        String sheetsToRemove,
                                        bool writeTitle,
                                        int titleRow,
                                        String title = ""
                                    )
    {
        // The flag is passed by every caller and changes nothing here. sheetsToRemove names, separated
        // by ';', the template sheets that are dropped; with writeTitle the title goes into the first
        // cell of titleRow (1-based) of each filled sheet.
        InitializeWorkbook(outputFilePath);
        // Sheets are removed before filling starts. Fill entries find their sheets by name, so
        // index shifts caused by the removal do not affect them.
        foreach (string sheetName in sheetsToRemove.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            hssfworkbook.RemoveSheetAt(hssfworkbook.GetSheetIndex(sheetName));

        // Tables are matched to allSheetInfo entries by position. Fewer entries than tables throws
        // IndexOutOfRangeException.
        for (int i = 0; i < ds.Tables.Count; i++)
        {
            string[] sheetInfos = allSheetInfo.Split(';');
            string[] sheetInfo = sheetInfos[i].Split(',');

            String templateSheetName = sheetInfo[0];
            int startRowIndex = Convert.ToInt32(sheetInfo[1]) - 1;
            int startColIndex = Convert.ToInt32(sheetInfo[2]);

            DataTable dataSource = ds.Tables[i];

            NPOI.SS.UserModel.ISheet templateSheet = hssfworkbook.GetSheet(templateSheetName);

            foreach (DataRow row in dataSource.Rows)
            {
                var values = row.ItemArray;
                var outputRow = templateSheet.CreateRow(startRowIndex);

                for (int column = 0; column < values.Length; column++)
                {
                    // Every value is written as text through Convert.ToString, so numbers and
                    // dates become string cells and DBNull becomes an empty string.
                    outputRow.CreateCell(startColIndex + column).SetCellValue(Convert.ToString(values[column]));
                }
                startRowIndex++;
            }

            if (writeTitle)
                (templateSheet.GetRow(titleRow - 1) ?? templateSheet.CreateRow(titleRow - 1)).CreateCell(0).SetCellValue(title);

            // Asks Excel to recalculate the template's formulas on open, so formulas that refer to
            // the filled cells show current values.
            templateSheet.ForceFormulaRecalculation = true;
            // The whole workbook is saved after each table, so the file is rewritten once per
            // table and the last save holds every sheet.
            WriteToFile(outputFilePath);
        }

    }
    /// <summary>
    /// Loads the template into the hssfworkbook field. WriteExcel calls this before touching any
    /// sheet.
    /// </summary>
    private void InitializeWorkbook(string outputFilePath)
    {

        var template = new System.IO.FileStream(outputFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
        hssfworkbook = new HSSFWorkbook(template);

    }
    /// <summary>
    /// Clears a read-only flag first so that FileMode.Create can truncate the file and write the
    /// whole workbook over it.
    /// </summary>
    private void WriteToFile(string outputFilePath)
    {
        FileInfo fi = new FileInfo(outputFilePath);
        if (fi.IsReadOnly)
        {
            fi.IsReadOnly = false;
        }
        FileStream file = new FileStream(outputFilePath, FileMode.Create);
        hssfworkbook.Write(file);
        file.Close();
        file.Dispose();
    }
    public void DisposeObjects()
    {
        // After this the field is null, so WriteExcel must load a template again before writing.
        hssfworkbook = null;
    }
    /// <summary>
    /// Builds a one-row table. With loop true, columns run from Header{start} to Header{end}:
    /// text[0] goes in the first, text[1] in the last, and the ones between are empty. For example,
    /// start 2 and end 5 give "a", "", "", "b". When start equals end, only text[0] is used. With
    /// loop false, there is a single Header column holding text[0].
    /// </summary>
    private DataTable GetDataTable(String[] text, bool loop, int start, int end)
    {
        DataTable dt = new DataTable();
        DataRow dr = dt.NewRow();

        if (loop)
        {
            for (int i = start; i <= end; i++)
            {
                if (i == start)
                {
                    dt.Columns.Add("Header" + i);
                    dr["Header" + i] = text[0];
                }
                else if (i == end)
                {
                    dt.Columns.Add("Header" + i);
                    dr["Header" + i] = text[1];
                }
                else
                {
                    dt.Columns.Add("Header" + i);
                    dr["Header" + i] = "";
                }
            }

        }
        else
        {
            dt.Columns.Add("Header");
            dr["Header"] = text[0];
        }

        dt.Rows.Add(dr);

        return dt;
    }


    /// <summary>
    /// Makes two passes over the uploaded file. The first checks every line and gathers errors.
    /// Only when there are none does the second pass build the records. Every exit, including the
    /// catch, sets the button text back to "Import File".
    /// </summary>
    protected void btnImportTraces_Click(object sender, EventArgs e)
    {
        StreamReader reader = null;
        try
        {
            if (btnImportTraces.Text == "Import File")
            {



                // Only the client file name's extension is checked, without regard to case.
                // Anything else ends in the rejection branch further down.
                if (Path.GetExtension(fileUpload.PostedFile.FileName).Equals(".txt", StringComparison.OrdinalIgnoreCase))
                {



                    List<ErrorList> ErrorListCollection = new List<ErrorList>();
                    int LINE_NUMBER = 0;
                    string changedPath = string.Empty;
                    string sLine = string.Empty;
                    bool hasCriticalError = false;
                    string branchCode = string.Empty;
                    int index = 0;

                    string mainFolderPath = Server.MapPath("~");

                    int branchID = SessionHelper.Current.SelectedBranchID;
                    int finYear = Common.ConvertToInt(SessionHelper.Current.FinYear);
                    // For example, FinYear 2023 gives "2023-24", the folder name used below.
                    var finYearText = Common.ConvertToString(finYear) + "-" + Common.ConvertToString(finYear + 1).Substring(2);

                    string fileDir = "";
                    string errorFileUrl = "";
                    bool hasdata = false;



                    // Builds UserFiles\{finYearText}\{branchID}\TracesImport under the site root,
                    // creating each level in turn.
                    fileDir = mainFolderPath + "\\UserFiles";
                    CreateFolder(fileDir);
                    fileDir = fileDir + "\\" + finYearText;
                    CreateFolder(fileDir);
                    fileDir = fileDir + "\\" + branchID;
                    CreateFolder(fileDir);
                    fileDir += "\\TracesImport";
                    CreateFolder(fileDir);

                    // This is a relative link to the Error_List.html file that GenerateErrorFile
                    // writes into the same folder.
                    errorFileUrl = "..\\UserFiles\\" + finYearText + "\\" + branchID + "\\TracesImport\\Error_List.html";

                    if (System.IO.File.Exists(changedPath))
                    {
                        System.IO.File.Delete(changedPath);
                    }


                    // The upload is saved under the client's file name, so an earlier upload with
                    // the same name is replaced.
                    changedPath = fileDir + "\\" + fileUpload.FileName; //Upload File path is binded with new traces file path



                    if (fileUpload.PostedFile.FileName.Length > 0)
                    {
                        fileUpload.SaveAs(changedPath);
                    }




                    TextImportFacade _facade = new TextImportFacade();
                    // GetBranchCodes returns a comma-separated list. Each entry is matched on the
                    // part before its first '-'.
                    String[] arrBranchCodes = _facade.GetBranchCodes().Split(',');

                    reader = new StreamReader(changedPath);

                    LINE_NUMBER = 1;
                    while ((sLine = reader.ReadLine()) != null)
                    {
                        hasdata = true;

                        // Convert.ToChar(string) needs a one-character string, so Delimiter_String
                        // must be exactly one character.
                        String[] arrLines = sLine.Trim().Split(Convert.ToChar(Delimiter_String));

                        // A line needs exactly three fields. Any other count, including a blank
                        // line, records one error and skips the field checks.
                        if (arrLines.Count() == 3)
                        {
                            branchCode = arrLines[0];
                            // The trimmed code is matched here, while the untrimmed first field is
                            // what gets stored in the second pass.
                            index = arrBranchCodes.ToList().FindIndex(delegate (string codes) { return codes.Split('-')[0] == branchCode.Trim(); });
                            if (index == -1)
                            {
                                hasCriticalError = true;
                                ErrorListCollection.Add(CreateError(LINE_NUMBER, "Branch Code", branchCode + " Branch Code doesn't exist"));
                            }

                            // A blank code usually fails the lookup above as well, so such a line
                            // tends to report two errors.
                            if (arrLines[0].Trim() == "")
                            {
                                hasCriticalError = true;
                                ErrorListCollection.Add(CreateError(LINE_NUMBER, "Branch Code", "Branch Code cannot be blank"));
                            }

                            if (arrLines[1].Trim() == "")
                            {
                                hasCriticalError = true;
                                ErrorListCollection.Add(CreateError(LINE_NUMBER, "User Name", "User Name cannot be blank"));
                            }

                            // Lengths are measured after trimming: at most 20 characters for the
                            // user name and 50 for the password.
                            if (arrLines[1].Trim().Length > 20)
                            {
                                hasCriticalError = true;
                                ErrorListCollection.Add(CreateError(LINE_NUMBER, "User Name", "User Name cannot be more than 20 characters"));
                            }

                            if (arrLines[1].Contains(Convert.ToChar(Delimiter_String)) == true)
                            {
                                hasCriticalError = true;
                                ErrorListCollection.Add(CreateError(LINE_NUMBER, "User Name", "User Name cannot contain special characters like " + Delimiter_String));
                            }

                            if (arrLines[2].Trim() == "")
                            {
                                hasCriticalError = true;
                                ErrorListCollection.Add(CreateError(LINE_NUMBER, "Password", "Password cannot be blank"));
                            }

                            if (arrLines[2].Trim().Length > 50)
                            {
                                hasCriticalError = true;
                                ErrorListCollection.Add(CreateError(LINE_NUMBER, "Password", "Password cannot be more than 50 characters"));
                            }

                            if (arrLines[2].Contains(Convert.ToChar(Delimiter_String)) == true)
                            {
                                hasCriticalError = true;
                                ErrorListCollection.Add(CreateError(LINE_NUMBER, "Password", "Password cannot contain special characters like " + Delimiter_String));
                            }
                        }
                        else
                        {
                            hasCriticalError = true;
                            ErrorListCollection.Add(CreateError(LINE_NUMBER, "Column Count", "Cannot have more or less than 3 columns"));
                            // The counter moves on before continue so later errors still carry
                            // their physical line number, counted from 1.
                            LINE_NUMBER = LINE_NUMBER + 1;
                            continue;
                        }
                        LINE_NUMBER = LINE_NUMBER + 1;
                    }

                    // hasdata stays false only when the file has no lines at all.
                    if (hasdata)
                    {
                        if (hasCriticalError)
                        {
                            // The reader is closed before File.Delete because the open stream
                            // holds the file.
                            reader.Close();
                            reader = null;
                            File.Delete(changedPath);
                            // Keeps only critical errors when there are any, otherwise the whole
                            // list. CreateError marks every entry critical.
                            List<ErrorList> CriticalErrorCollection = (ErrorListCollection.Count(item => item.HasCriticalError == true) > 0) ? ErrorListCollection.Where(item => item.HasCriticalError == true).ToList() : ErrorListCollection;

                            // Converts the list to a DataSet, using the element type for the
                            // columns. A copy of its table, renamed "Errors", goes into a new
                            // DataSet, so the XML written next has Errors elements.
                            var dataSet = ListConvertor.ConvertToDataSet(CriticalErrorCollection.GetType().GetGenericArguments()[0], CriticalErrorCollection);
                            DataSet dsErrors = new DataSet();
                            DataTable dtErrors = dataSet.Tables[0].Copy();
                            dtErrors.TableName = "Errors";
                            dsErrors.Tables.Add(dtErrors);
                            // changedPath is used only to find the folder; the uploaded file
                            // itself was deleted above.
                            GenerateErrorFile(dsErrors, changedPath);
                            dsErrors.Dispose();
                            dataSet.Dispose();
                            hlinkErrorFile.Visible = true;

                            btnImportTraces.Text = "Import File";
                            hlinkErrorFile.NavigateUrl = errorFileUrl;
                            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "DisplayControls", "DisplayControls(1);", true);
                        }
                        else
                        {
                            reader.Close();
                            reader = null;
                            ErrorListCollection = null;
                            hlinkErrorFile.Visible = false;
                            DataTable dtTracesList = new DataTable("OutputData");

                            // The second pass reads the file again. Validation passed, so every
                            // line has exactly three non-blank fields and indexes 0 to 2 exist.
                            reader = new StreamReader(changedPath);
                            Company_Traces_List cTL = new Company_Traces_List();
                            cTL.Traces_List = new List<CompanyBranch_For_Traces>();
                            while ((sLine = reader.ReadLine()) != null)
                            {


                                string[] arrLines = sLine.Trim().Split(Convert.ToChar(Delimiter_String));
                                CompanyBranch_For_Traces cBF_Traces = new CompanyBranch_For_Traces();
                                cBF_Traces.BranchCode = arrLines[0];
                                cBF_Traces.TRACESACNAME = arrLines[1];
                                // The third field is encrypted with a key from
                                // GlobalValues.ReportsISDT() before it goes into the list, so the
                                // plain value is not kept.
                                cBF_Traces.TRACESACPWD = BasePage.Encrypt_Query_String_TRACES(arrLines[2], Jalsano.TDS.BusinessObjects.GlobalValues.ReportsISDT());
                                cTL.Traces_List.Add(cBF_Traces);

                            }

                            reader.Close();
                            reader = null;
                            File.Delete(changedPath);
                           
                            CompanyFacade companyFacade = new CompanyFacade();
                            DataTable dt_List_Of_Comp_Branches_With_Selected_Traces_Comp_Branches = companyFacade.GETCOMPANYBRANCHESFORTRACES();
                            // Turns the list into a table with one column per public property. It
                            // is passed with the current branch table to
                            // SaveTracesDetailsInCompany, whose bool result chooses the alert.
                            DataTable dt_Converted_List_To_DataTable = ToNullDataTable(cTL.Traces_List);
                            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "DisplayControls", "DisplayControls(1);", true);
                            if (!companyFacade.SaveTracesDetailsInCompany(dt_Converted_List_To_DataTable,dt_List_Of_Comp_Branches_With_Selected_Traces_Comp_Branches))
                            {
                                ShowAlertMessage("Unable to Import the file...");
                            }
                            else
                            {
                                ShowAlertMessage("File Imported successfully...");
                            }
                            btnImportTraces.Text = "Import File";
                        }
                    }
                    else
                    {
                        // This is the empty-file case: the reader is closed and the saved copy
                        // deleted so no upload is left behind.
                        ShowAlertMessage("No records found in text file...!");
                        reader.Close();
                        reader = null;
                        File.Delete(changedPath);
                        hlinkErrorFile.Visible = false;
                        btnImportTraces.Text = "Import File";
                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "DisplayControls", "DisplayControls(1);", true);
                        return;
                    }
                }




                else
                {
                    btnImportTraces.Text = "Import File";
                    ShowAlertMessage("Please select only .txt file");
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "DisplayControls", "DisplayControls(1);", true);
                    hlinkErrorFile.Visible = false;
                    return;
                }
            }
        }

        catch (Exception ex)
        {
            // Closes the reader if it is still open, so the uploaded file is not left locked; the
            // file is not deleted on this path.
            if (reader != null)
            {
                reader.Close();
            }
            reader = null;
            btnImportTraces.Text = "Import File";
            ShowAlertMessage(ex.Message);
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "DisplayControls", "DisplayControls(1);", true);
        }
    }

    /// <summary>
    /// Makes a table named after T, with one column per public instance property in the order
    /// reflection returns them, and one row per item.
    /// </summary>
    private static DataTable ToNullDataTable<T>(IEnumerable<T> items)
    {
        var tb = new DataTable(typeof(T).Name);

        PropertyInfo[] props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);

        foreach (var prop in props)
        {
            var t = prop.PropertyType;
            // DataColumn does not accept Nullable<T>, so the underlying type is used instead; for
            // example, an int? property becomes an Int32 column.
            if (t.IsGenericType && t.GetGenericTypeDefinition().Equals(typeof(Nullable<>))) t = new System.ComponentModel.NullableConverter(t).UnderlyingType;
            tb.Columns.Add(prop.Name, t);
        }

        foreach (var item in items)
        {
            var values = new object[props.Length];
            for (var i = 0; i < props.Length; i++)
            {
                values[i] = props[i].GetValue(item, null);
            }

            tb.Rows.Add(values);
        }
        return tb;
    }
    /// <summary>
    /// The second parameter holds the field label, such as "User Name", and is stored in
    /// BranchCode. ColumnNo is always "1", and every error is marked critical.
    /// </summary>
    private ErrorList CreateError(int rowID, string branchCode, string description)
    {
        ErrorList erError = new ErrorList() { RowNo = rowID, BranchCode = branchCode, Description = description, ColumnNo = "1", HasCriticalError = true };
        return erError;
    }
    /// <summary>
    /// Writes the DataSet as Traces_Errors.xml in the folder of filePath. It then transforms that
    /// file with Customization\Traces_Errors_List.xsl into Error_List.html in the same folder.
    /// </summary>
    private void GenerateErrorFile(DataSet dataSet, string filePath)
    {
        string xslFilePath = "";
        DirectoryInfo errorFolder = Directory.GetParent(filePath);
        string errorFileDirectory = errorFolder.FullName;

        // DataSetName becomes the XML root element, so the file is DocumentElement wrapping Errors
        // rows.
        dataSet.DataSetName = "DocumentElement";
        System.IO.FileInfo xmlFile = new System.IO.FileInfo(errorFileDirectory + "\\Traces_Errors.xml");
        // Read-only flags are cleared on both output files so they can be overwritten.
        if (xmlFile.Exists && xmlFile.IsReadOnly)
        {
            xmlFile.IsReadOnly = false;
        }

        System.IO.FileInfo htmlFile = new System.IO.FileInfo(errorFileDirectory + "\\Error_List.html");
        if (htmlFile.Exists && htmlFile.IsReadOnly)
        {
            htmlFile.IsReadOnly = false;
        }

        dataSet.WriteXml(errorFileDirectory + "\\Traces_Errors.xml");
        xslFilePath = Server.MapPath("~") + "\\Customization\\Traces_Errors_List.xsl";
        // If the stylesheet is missing, only the XML is written, and the HTML file keeps whatever
        // it held before or does not exist.
        if (File.Exists(xslFilePath) == true && File.Exists(errorFileDirectory + "\\Traces_Errors.xml") == true)
        {
            // XmlWriter.Create creates or truncates the HTML file before the check below, so that
            // check finds it.
            using (XmlWriter xmlWriter = XmlWriter.Create(errorFileDirectory + "\\Error_List.html"))
            {
                if (File.Exists(errorFileDirectory + "//Error_List.html") == true)
                {
                    XslCompiledTransform xslCompiledTransform = new XslCompiledTransform();
                    XsltSettings xs = new XsltSettings();
                    // EnableScript lets the stylesheet run embedded script blocks during the
                    // transform.
                    xs.EnableScript = true;
                    xslCompiledTransform.Load(xslFilePath, xs, null);
                    XPathDocument xPathDocument = new XPathDocument(errorFileDirectory + "\\Traces_Errors.xml");
                    xslCompiledTransform.Transform(xPathDocument, xmlWriter);
                }
            }
        }
    }




}
