/*
 * Builds a PDF of inventory request or transfer documents with Crystal Reports and writes it
 * straight into the HTTP response. Page_Load needs a nonzero StaffID, opens the shared connection,
 * may switch it to a remote server in online mode, finds the default inventory, then calls
 * CreateReport. CreateReport fetches document data through the inventory module and copies it into
 * a DataSet for the report. While copying, it adds material group data from GetMaterialGroup and,
 * for document types 3 and 1000, replaces DocumentShopID with a GetDocShopId lookup. The
 * connection and the report document are closed in Page_Unload.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using POSMySQL.POSControl;
using MySql.Data.MySqlClient;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.IO;
using POSInventoryPOROModule;
using System.Configuration;
using LoggingErrorMessage;
using ClsWebInventory;
using InventoryStockCount;

public class Inventory_Report_CrDocRequestAndTransfer : System.Web.UI.Page
{
    protected CrystalDecisions.Web.CrystalReportViewer CrystalReportViewer1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    CDBUtil dbUtil = new CDBUtil();
    /// <summary>
    /// Shared by every query on the page; Page_Load may replace it, and Page_Unload closes
    /// whichever instance it holds last.
    /// </summary>
    MySqlConnection conn = new MySqlConnection();
    POSInventoryPOROModule.POSInventoryPOROModule posInv;
    POSInventoryPOROModule.DataTableForCrytalReportDocumentPreview dtForCr;
    POSInventoryPOROModule.Document_Data docData;
    /// <summary>
    /// Loaded and exported in CreateReport, then closed and disposed in Page_Unload.
    /// </summary>
    ReportDocument r = new ReportDocument();

    Configuration config;  
    int langId = 1;
    string crPath = "";
    int staffId = 0;
    int staffRole = 0;
    /// <summary>
    /// ProductLevelID of the shop flagged IsDefault; it stays 0 if no shop is flagged, and the last
    /// flagged shop wins if several are.
    /// </summary>
    int defaultInv = 0;
    int docId = 0;
    int docShopId = 0;
    int docTypeId = 0;

    string refResultText = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing StaffID becomes "0", which sends the request to the logout page instead of
        // building a report.
        staffId = Convert.ToInt32(Request.Params.Get("StaffID") != null ? Request.Params.Get("StaffID") : "0");

        if (staffId != 0)
        {
            try
            {
                conn = dbUtil.EstablishConnection();
                int useOnline = Documents.CheckRequestOnlineMode(dbUtil, conn, 17);
                // Only when the mode check returns 1 and at least one IP connection is listed does
                // conn move to the first listed server and database.
                if (useOnline == 1)
                {
                    List<IPConnection_Data> iPConnection_Data = Shops.GetIPConnection(dbUtil, conn, 1, ref refResultText);
                    if (iPConnection_Data.Count > 0)
                    {
                        conn = new MySqlConnection();
                        try
                        {
                            conn = dbUtil.EstablishConnection(iPConnection_Data[0].IPConnection, iPConnection_Data[0].DatabaseName);
                        }
                        catch (Exception ex)
                        {
                            // A failed remote connect only registers a client alert, and report
                            // building still goes on.
                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "connection", "alert('Cannot connect to server!');", true);
                        }
                    }
                }

                List<Shop_Data> shops = new List<Shop_Data>();
                Shops.InventoryDefault(dbUtil, conn, ref shops, ref refResultText);
                try
                {
                    foreach (Shop_Data shop in shops)
                    {
                        if (shop.IsDefault)
                        {
                            defaultInv = shop.ProductLevelID;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggingErrorMessage.LoggingErrorMessage.WriteErrorLog(Server.MapPath("../LogFiles") + Path.DirectorySeparatorChar, "DailyStock", "GetDefaultInventory", ex.Message);
                }

                staffRole = Convert.ToInt32(Request.Params.Get("StaffRoleID"));
                langId = Convert.ToInt32(Request.Params.Get("LangID"));
            }
            catch
            {
                // Any exception in the block above falls back to language 1, and the report is
                // still created.
                langId = 1;
            }
            CreateReport();
        }
        else
        {
            Response.Redirect("../../Logout.aspx");
        }
    }

    protected void CreateReport()
    {
        // The module works on the same connection, staff, default inventory and language chosen in
        // Page_Load.
        posInv = new POSInventoryPOROModule.POSInventoryPOROModule(dbUtil, conn, staffId, defaultInv, langId);
        dtForCr = new POSInventoryPOROModule.DataTableForCrytalReportDocumentPreview();
        string docID;
        string docShopID;
        string docTypeID;

        // Sources are tried in order: an explicit docID/docShopID/docTypeID trio, then a single
        // batch id and shop pair wrapped as one-element arrays, then arrays held in Session under
        // docBatchId and docBatchShopId.
        if (Request.Params.Get("docID") != null && Request.Params.Get("docShopID") != null && Request.Params.Get("docTypeID") != null)
        {
            docID = Request.Params.Get("docID");
            docShopID = Request.Params.Get("docShopID");
            docTypeID = Request.Params.Get("docTypeID");
            posInv.GenerateDataForPrintGroupOfDocumentForCrytalReport(Convert.ToInt32(docID), Convert.ToInt32(docShopID), Convert.ToInt32(docTypeID), false, 1, ref dtForCr, ref refResultText);
        }
        else if (Request.Params.Get("docBatchId") != null && Request.Params.Get("docBatchShopId") != null)
        {
            int[] docBatchId = { int.Parse(Request.Params.Get("docBatchId")) };
            int[] docBatchShopId = { int.Parse(Request.Params.Get("docBatchShopId")) };
            if (!posInv.GenerateDataForPrintAllPrepareDocumentInRquestAndPrepareBatchForCrytalReport(docBatchId, docBatchShopId, false, 1, ref dtForCr, ref refResultText))
            {
                LoggingErrorMessage.LoggingErrorMessage.WriteErrorLog(Server.MapPath("../../LogFiles") + Path.DirectorySeparatorChar, "CRDocRequestAndTransfer", "GenerateDataTableForCrystalReport", refResultText);
            }
        }
        else
        {
            int[] docBatchId = (int[])Session["docBatchId"];
            int[] docBatchShopId = (int[])Session["docBatchShopId"];
            if (!posInv.GenerateDataForPrintAllPrepareDocumentInRquestAndPrepareBatchForCrytalReport(docBatchId, docBatchShopId, false, 1, ref dtForCr, ref refResultText))
            {
                LoggingErrorMessage.LoggingErrorMessage.WriteErrorLog(Server.MapPath("../../LogFiles") + Path.DirectorySeparatorChar, "CRDocRequestAndTransfer", "GenerateDataTableForCrystalReport", refResultText);
            }
        }

        // Languages 1 and 2 both map to the same template; any other langId leaves crPath empty.
        if (langId == 2)
        {
            crPath = Server.MapPath("CRTransferDocument-TH.rpt");
        }
        else if (langId == 1)
        {
            crPath = Server.MapPath("CRTransferDocument-TH.rpt");
        }

        // Type 3 documents use their own template, chosen per language, in place of the transfer
        // template.
        if (dtForCr.DocumentType == 3)
        {
            if (langId == 2)
            {
                crPath = Server.MapPath("CrDocRequestType3.rpt");
            }
            else if (langId == 1)
            {
                crPath = Server.MapPath("CrDocRequestType3_en.rpt");
            }
        }

        // The two named tables are what SetDataSource hands to the loaded report.
        DataSet dataSet1 = new DataSet();
        DataTable dt1 = new DataTable("dtDocRequestDetail");
        DataTable dt2 = new DataTable("dtDocRequestData");

        // Columns are copied by name only, so they carry no source type; NoRunning is appended
        // after them, so the index-based copy below fills exactly the original columns.
        foreach (DataColumn dataColumn in dtForCr.dtDocumentData.Columns)
        {
            dt2.Columns.Add(dataColumn.ColumnName);
        }
        dt2.Columns.Add("NoRunning", typeof(int));

        foreach (DataColumn dataColumn in dtForCr.dtDocDetail.Columns)
        {
            dt1.Columns.Add(dataColumn.ColumnName);
            
        }
        dt1.Columns.Add("MaterialGroupID", typeof(int));
        dt1.Columns.Add("MaterialGroupName");

        // For each header row, a copy goes into dt2, and then every matching detail row goes into
        // dt1.
        for (int x = 0; x <= dtForCr.dtDocumentData.Rows.Count - 1; x++)
        {
            DataRow row = dt2.NewRow();

            for (int i = 0; i <= dtForCr.dtDocumentData.Columns.Count - 1; i++)
            {
                row[i] = dtForCr.dtDocumentData.Rows[x][i];
            }
            if (dtForCr.DocumentType == 3 || dtForCr.DocumentType == 1000)
            {
                row["DocumentShopID"] = GetDocShopId(dtForCr.dtDocumentData.Rows[x]["ToInventoryName"].ToString());
            }
            // NoRunning reads DocumentShopID from the source row, so it keeps the original value
            // even when the copy's DocumentShopID was replaced above.
            row["NoRunning"] = dtForCr.dtDocumentData.Rows[x]["DocumentShopID"];
            dt2.Rows.Add(row);

            for (int i = 0; i <= dtForCr.dtDocDetail.Rows.Count - 1; i++)
            {
                // Values are compared as formatted strings, so an int 5 and a string "5" match;
                // every detail row is scanned for each header row, and the source header's
                // DocumentShopID is used.
                if (string.Format("{0}", dtForCr.dtDocumentData.Rows[x]["DocumentShopID"]) == string.Format("{0}", dtForCr.dtDocDetail.Rows[i]["DocumentShopID"]) &&
                    string.Format("{0}", dtForCr.dtDocumentData.Rows[x]["DocumentID"]) == string.Format("{0}", dtForCr.dtDocDetail.Rows[i]["DocumentID"]))
                {
                    DataRow rowDetail = dt1.NewRow();
                    for (int a = 0; a <= dtForCr.dtDocDetail.Columns.Count - 1; a++)
                    {
                        rowDetail[a] = dtForCr.dtDocDetail.Rows[i][a];
                    }
                    // One query runs per detail row; an unknown code leaves the Material object
                    // with its default values.
                    Material material = GetMaterialGroup(rowDetail["MaterialCode"].ToString());
                    rowDetail["MaterialGroupID"] = material.MaterialGroupId;
                    rowDetail["MaterialGroupName"] = material.MaterialGroupName;
                    // Detail rows get the same replacement ID as their header, so headers and
                    // details stay aligned in the report.
                    if (dtForCr.DocumentType == 3 || dtForCr.DocumentType == 1000)
                    {
                        rowDetail["DocumentShopID"] = GetDocShopId(dtForCr.dtDocumentData.Rows[x]["ToInventoryName"].ToString());
                    }
                    dt1.Rows.Add(rowDetail);
                }
            }
        }
        dataSet1.Tables.Add(dt1);
        dataSet1.Tables.Add(dt2);

        r.Load(crPath);

        r.SetDataSource(dataSet1);
        // The PDF is written inline into the response, not as an attachment; the viewer source is
        // assigned after the export.
        r.ExportToHttpResponse(ExportFormatType.PortableDocFormat, Response, false, "");
        CrystalReportViewer1.ReportSource = r;
    }

    /// <summary>
    /// Finds the product level whose name equals the trimmed, escaped name, so " Store A " matches
    /// 'Store A'. It returns the first row's ProductLevelID, or 0 when nothing matches.
    /// </summary>
    protected int GetDocShopId(string toInvName)
    {
        int shopId = 0;

        string sql = "SELECT * FROM productlevel WHERE ProductLevelName = '" + MySqlHelper.EscapeString(toInvName.Trim()) + "'";
        MySqlDataReader res = dbUtil.sqlRetrive(sql, conn);
        if (res.Read())
        {
            shopId = res.GetInt32("ProductLevelID");
        }
        res.Close();

        return shopId;
    }

    /// <summary>
    /// Follows materials to materialdept to materialgroup for the given code through a parameter,
    /// and reads only the first row.
    /// </summary>
    protected Material GetMaterialGroup(string materialCode)
    {
        Material material = new Material();

        string strQuery = "SELECT c.MaterialGroupID, c.MaterialGroupName FROM materials a INNER JOIN materialdept b ON a.MaterialDeptID=b.MaterialDeptID " +
            " INNER JOIN materialgroup c ON b.MaterialGroupID=c.MaterialGroupID WHERE a.MaterialCode=@MaterialCode";
        MySqlCommand cmd = new MySqlCommand(strQuery, conn);
        cmd.Parameters.AddWithValue("@MaterialCode", materialCode);
        MySqlDataReader dtr = cmd.ExecuteReader();

        if (dtr.Read())
        {
            material.MaterialGroupId = dtr.GetInt32("MaterialGroupID");
            material.MaterialGroupName = dtr.GetString("MaterialGroupName");
        }
        dtr.Close();

        return material;
    }

    protected void Page_Unload(object sender, EventArgs e)
    {
        // Runs at the end of every request, so the connection opened in Page_Load never outlives
        // the page.
        conn.Close();
        r.Close();
        r.Dispose();
    }
}
