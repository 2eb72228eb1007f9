/*
 * Fills two DataTables for a document print preview: one with document headers and one with their
 * material lines. Rows are chosen either by a single document key or by a list of batches. Both
 * public methods use FillDocuments, which runs the detail query and then the header query with the
 * same WHERE text over the stored connection. Rows accumulate in the caller's tables across calls.
 * A method returns false with a message in resultText when no header row matches.
 */
using System.Data;
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;

namespace POSInventoryPOROModule
{
    public class Document_Data
    {
    }

    public class DataTableForCrytalReportDocumentPreview
    {
        public int DocumentType;
        public DataTable dtDocumentData = new DataTable();
        public DataTable dtDocDetail = new DataTable();
    }

    public class POSInventoryPOROModule
    {
        /// <summary>
        /// The LEFT JOINs keep a document even when its from or to inventory has no productlevel
        /// row, and leave that name null.
        /// </summary>
        const string DocumentSql = "SELECT d.DocumentID, d.ShopID AS DocumentShopID, d.DocumentDate, f.ProductLevelName AS FromInventoryName, t.ProductLevelName AS ToInventoryName " +
            "FROM document d LEFT JOIN productlevel f ON d.FromInventoryID=f.ProductLevelID LEFT JOIN productlevel t ON d.ToInventoryID=t.ProductLevelID WHERE ";
        /// <summary>
        /// Because these are INNER JOINs, a detail line whose material is missing from materials is
        /// dropped.
        /// </summary>
        const string DetailSql = "SELECT d.DocumentID, d.ShopID AS DocumentShopID, m.MaterialCode, m.MaterialName, dd.Amount FROM document d " +
            "INNER JOIN docdetail dd ON d.DocumentID=dd.DocumentID AND d.ShopID=dd.ShopID INNER JOIN materials m ON dd.MaterialID=m.MaterialID WHERE ";

        MySqlConnection conn;

        public POSInventoryPOROModule(CDBUtil dbUtil, MySqlConnection conn, int staffId, int inventoryId, int langId)
        {
            this.conn = conn;
        }

        public bool GenerateDataForPrintGroupOfDocumentForCrytalReport(int documentId, int documentShopId, int documentTypeId, bool isReprint, int copies,
            ref DataTableForCrytalReportDocumentPreview dtForCr, ref string resultText)
        {
            dtForCr.DocumentType = documentTypeId;
            // Success is judged only by the header count. Detail rows are still filled when no
            // header matches.
            if (FillDocuments("d.DocumentID=" + documentId + " AND d.ShopID=" + documentShopId + " AND d.DocumentTypeID=" + documentTypeId, dtForCr) == 0)
            {
                resultText = "Document not found";
                return false;
            }
            return true;
        }

        public bool GenerateDataForPrintAllPrepareDocumentInRquestAndPrepareBatchForCrytalReport(int[] batchIds, int[] batchShopIds, bool isReprint, int copies,
            ref DataTableForCrytalReportDocumentPreview dtForCr, ref string resultText)
        {
            // DocumentType is set before the null check, so it changes even when the call fails.
            dtForCr.DocumentType = 1000;
            if (batchIds == null || batchShopIds == null)
            {
                resultText = "No batch given";
                return false;
            }
            int found = 0;
            // batchShopIds is read in step with batchIds, so it must be at least as long. found
            // sums the header rows over all batches, so one matching batch is enough for success.
            for (int i = 0; i < batchIds.Length; i++)
            {
                found += FillDocuments("d.BatchID=" + batchIds[i] + " AND d.BatchShopID=" + batchShopIds[i], dtForCr);
            }
            if (found == 0)
            {
                // For batch IDs 9 and 12, the message reads "No document found in batch 9,12".
                resultText = "No document found in batch " + string.Join(",", batchIds);
                return false;
            }
            return true;
        }

        int FillDocuments(string where, DataTableForCrytalReportDocumentPreview dtForCr)
        {
            MySqlDataAdapter adapter = new MySqlDataAdapter(DetailSql + where, conn);
            adapter.Fill(dtForCr.dtDocDetail);
            // The same adapter is reused: changing its command text switches it to the header
            // query. The returned count is the number of header rows added by this fill.
            adapter.SelectCommand.CommandText = DocumentSql + where;
            return adapter.Fill(dtForCr.dtDocumentData);
        }
    }
}
