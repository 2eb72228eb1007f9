// Stands in for the Crystal Reports runtime (Windows-only): a definition is one line, its title.
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;

namespace CrystalDecisions.Shared
{
    public enum ExportFormatType
    {
        PortableDocFormat
    }
}

namespace CrystalDecisions.Web
{
    public class CrystalReportViewer : Control
    {
        public object ReportSource { get; set; }
    }
}

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument
    {
        string title;
        DataSet dataSource;

        public void Load(string fileName)
        {
            // Reads the file as plain text and keeps it as the title, whereas Crystal Reports
            // loads a compiled report definition.
            title = File.ReadAllText(fileName).Trim();
        }

        public void SetDataSource(DataSet dataSet)
        {
            dataSource = dataSet;
        }

        /// <summary>
        /// Ignores formatType and writes a one-page PDF listing the title, table names and raw row
        /// values, whereas Crystal Reports renders the report's layout in the chosen format.
        /// </summary>
        public void ExportToHttpResponse(CrystalDecisions.Shared.ExportFormatType formatType, HttpResponse response, bool asAttachment, string attachmentName)
        {
            string text = "BT /F1 10 Tf 40 800 Td 14 TL\n" + Line(title);
            foreach (DataTable table in dataSource.Tables)
            {
                text += Line(table.TableName);
                foreach (DataRow row in table.Rows)
                {
                    text += Line(string.Join(" | ", row.ItemArray));
                }
            }
            text += "ET";
            string[] objects =
            {
                "<</Type/Catalog/Pages 2 0 R>>",
                "<</Type/Pages/Kids[3 0 R]/Count 1>>",
                "<</Type/Page/Parent 2 0 R/MediaBox[0 0 595 842]/Resources<</Font<</F1 4 0 R>>>>/Contents 5 0 R>>",
                "<</Type/Font/Subtype/Type1/BaseFont/Helvetica>>",
                "<</Length " + text.Length + ">>stream\n" + text + "\nendstream"
            };
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            StringBuilder xref = new StringBuilder("xref\n0 6\n0000000000 65535 f \n");
            for (int i = 0; i < objects.Length; i++)
            {
                xref.Append(pdf.Length.ToString("D10") + " 00000 n \n");
                pdf.Append((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            pdf.Append(xref + "trailer<</Size 6/Root 1 0 R>>\nstartxref\n" + pdf.Length + "\n%%EOF\n");

            response.Clear();
            response.ContentType = "application/pdf";
            if (asAttachment)
            {
                response.AddHeader("Content-Disposition", "attachment; filename=\"" + attachmentName + ".pdf\"");
            }
            response.BinaryWrite(Encoding.GetEncoding("ISO-8859-1").GetBytes(pdf.ToString()));
            response.End();
        }

        public void Close()
        {
            dataSource = null;
        }

        public void Dispose()
        {
            Close();
        }

        static string Line(string text)
        {
            return "(" + text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") '\n";
        }
    }
}
