/*
 * These are integration tests that run seed.sql again before each test, since xUnit creates a new
 * class instance per test. They then request the report page over HTTP. They check the logout
 * redirect when no staff ID is given and the text lines inside the returned PDF, including the
 * error log written for a missing batch.
 */
using System.Diagnostics;
using System.Net;
using System.Text;
using Xunit;

// Asks the page that ./start serves, after loading seed.sql through the mariadb client.
public class CrDocRequestAndTransferTests
{
    /// <summary>
    /// Goes four levels up from the build output folder and uses that as the repository root for
    /// the seed, the log and the working directory.
    /// </summary>
    static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../"));
    /// <summary>
    /// Redirects are not followed, so the test can assert the 302 to the logout page.
    /// </summary>
    static readonly HttpClient Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
    const string Page = "http://127.0.0.1:8080/Inventory/Report/CrDocRequestAndTransfer.aspx?";

    public CrDocRequestAndTransferTests()
    {
        Sql(File.ReadAllText(Root + "tests/seed.sql"));
    }

    static void Sql(string sql)
    {
        using Process process = Process.Start(new ProcessStartInfo("mariadb", "inventory") { RedirectStandardInput = true, WorkingDirectory = Root })!;
        process.StandardInput.Write(sql);
        process.StandardInput.Close();
        process.WaitForExit();
    }

    static string Report(string query)
    {
        HttpResponseMessage response = Client.GetAsync(Page + "StaffID=1&" + query).Result;
        Assert.Equal("application/pdf", response.Content.Headers.ContentType?.MediaType);
        // Latin1 maps each byte to one char, so the PDF's text lines can be searched as plain
        // strings.
        return Encoding.Latin1.GetString(response.Content.ReadAsByteArrayAsync().Result);
    }

    [Fact]
    public void WithoutStaffIdRedirectsToLogout()
    {
        HttpResponseMessage response = Client.GetAsync(Page + "docID=1").Result;
        Assert.Equal(HttpStatusCode.Found, response.StatusCode);
        Assert.Equal("/Logout.aspx", response.Headers.Location?.OriginalString);
    }

    [Fact]
    public void RequestDocumentPrintsOnType3ReportUnderDestinationWithMaterialGroups()
    {
        string pdf = Report("LangID=1&docID=1&docShopID=1&docTypeID=3");
        Assert.Contains("(Request document type 3, English)", pdf);
        // Row values are joined with " | ". The trailing empty field is a null column value, which
        // prints as nothing.
        Assert.Contains("(1 | 3 | M001 | Flour | 2.00 | 1 | Dry goods)", pdf);
        Assert.Contains("(1 | 3 | M002 | Sugar | 3.00 | 0 | )", pdf);
    }

    [Fact]
    public void OtherDocumentPrintsOnTransferReport()
    {
        string pdf = Report("LangID=2&docID=2&docShopID=1&docTypeID=1");
        Assert.Contains("(Transfer document, Thai)", pdf);
        // The expected text stops after the amount, so later columns are not checked.
        Assert.Contains("(2 | 1 | M001 | Flour | 4.00 |", pdf);
    }

    [Fact]
    public void BatchPrintsItsDocumentsUnderDestinations()
    {
        string pdf = Report("LangID=2&docBatchId=5&docBatchShopId=1");
        Assert.Contains("(Transfer document, Thai)", pdf);
        Assert.Contains("(3 | 2 | M002 | Sugar | 5.00 |", pdf);
        Assert.Contains("(4 | 3 | M001 | Flour | 6.00 |", pdf);
    }

    [Fact]
    public void MissingBatchPrintsEmptyReportAndLogs()
    {
        // The log is deleted first, so the assertion sees only what this request writes.
        string log = Root + "src/LogFiles/CRDocRequestAndTransfer.log";
        if (File.Exists(log))
        {
            File.Delete(log);
        }
        // A PDF is still returned, but it contains no material line.
        Assert.DoesNotContain(" | M00", Report("LangID=2&docBatchId=9&docBatchShopId=1"));
        Assert.Contains("No document found in batch 9", File.ReadAllText(log));
    }

    [Fact]
    public void OnlineModeReadsFromTheShopServer()
    {
        Sql("INSERT INTO programproperty VALUES (17, '1')");
        // This uses the same query as OtherDocumentPrintsOnTransferReport, but the expected line
        // now holds material M009 instead of M001.
        Assert.Contains("(2 | 1 | M009 | Online salt | 7.00 |", Report("LangID=2&docID=2&docShopID=1&docTypeID=1"));
    }
}
