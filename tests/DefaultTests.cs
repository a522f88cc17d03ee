/*
 * Drives Default.aspx, which opens a report in the designer control WebDesigner1 from an uploaded
 * file, from the report picked in its drop-down, or as a new report built from its data set, and
 * then saves or previews it through the designer's own buttons. A designer button only works after
 * one of the open buttons, since the report travels in the view state of that earlier answer.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Xunit;

public class DefaultTests
{
    /// <summary>
    /// Path.Combine keeps a drive-letter path as it is on Windows, where it is rooted, but on a
    /// Unix host appends it, so the folder then lies under the runtime folder.
    /// </summary>
    private static readonly string ReportFolder = Path.Combine(WebPage.Runtime, "C:/TALVANIAAttachments/Attachments/Report");

    private readonly WebPage page = new WebPage("reports/Pages/Default.aspx");

    /// <summary>
    /// The alias box is posted every time because the designer copies it into the report on each
    /// postback; an empty box would blank the alias before Save or Preview.
    /// </summary>
    private string Press(string button, byte[] file = null, string alias = "") =>
        page.Post(file, ("DropDownListReport", "Clients.mrt"), ("WebDesigner1$Alias", alias), (button, "x"));

    [Fact]
    public void UploadedReportShowsInTheDesigner()
    {
        string html = Press("ButtonDesignFile", Encoding.UTF8.GetBytes("<Report Alias=\"Invoices\"><DataSource Name=\"Invoice\"><Column Name=\"Total\" /></DataSource></Report>"));

        Assert.Contains("name=\"WebDesigner1$Alias\" value=\"Invoices\"", html);
        Assert.Contains("<p>Invoice: Total</p>", html);
    }

    [Fact]
    public void UploadButtonWithNoFileShowsNoReport()
    {
        // An empty upload goes with an empty quoted file name, as a browser sends a file box left
        // blank; the page then opens no report, so no alias box is drawn.
        Assert.DoesNotContain("WebDesigner1$Alias", Press("ButtonDesignFile", new byte[0]));
    }

    [Fact]
    public void ServerReportShowsInTheDesigner()
    {
        string html = Press("ButtonDesignServer");

        Assert.Contains("name=\"WebDesigner1$Alias\" value=\"Clients\"", html);
        Assert.Contains("<p>Clients: Id, Name</p>", html);
    }

    [Fact]
    public void NewReportHasTheDataSetsTablesAndColumns()
    {
        // The new report lists every column of the data set's Clients table, including City, which
        // the stored Clients.mrt lacks.
        Assert.Contains("<p>Clients: Id, Name, City</p>", Press("ButtonDesignNew"));
    }

    [Fact]
    public void SaveWritesTheReportUnderTheEditedAlias()
    {
        // A fresh name on each run keeps a file left by an earlier run from passing the test.
        string alias = "Saved" + Guid.NewGuid().ToString("N");
        Press("ButtonDesignNew");

        Press("WebDesigner1$Save", alias: alias);

        string saved = File.ReadAllText(Path.Combine(ReportFolder, alias + ".MRT"));
        Assert.Contains("<Report Alias=\"" + alias + "\">", saved);
        Assert.Contains("<Column Name=\"City\" />", saved);
    }

    [Fact]
    public void SaveKeepsTheReportInTheReportFolderWhenTheAliasNamesAFolder()
    {
        string name = "Saved" + Guid.NewGuid().ToString("N");
        Press("ButtonDesignNew");

        // A backslash in the alias must not lead into a subfolder: only the part after it names
        // the file in the report folder.
        Press("WebDesigner1$Save", alias: @"Finance\" + name);

        Assert.True(File.Exists(Path.Combine(ReportFolder, name + ".MRT")));
    }

    [Fact]
    public void SaveShowsTheErrorWhenTheReportFolderIsMissing()
    {
        Press("ButtonDesignNew");
        // Without the folder the save fails with a 500 answer showing the exception text;
        // ExpectedStatus lets Post accept that status, and the finally moves the folder back even
        // when the assertion fails, so later tests still find it.
        Directory.Move(ReportFolder, ReportFolder + ".away");
        try
        {
            page.ExpectedStatus = HttpStatusCode.InternalServerError;
            Assert.Contains("Could not find a part of the path", Press("WebDesigner1$Save", alias: "Lost"));
        }
        finally
        {
            Directory.Move(ReportFolder + ".away", ReportFolder);
        }
    }

    [Fact]
    public void PreviewShowsTheDataSetsRows()
    {
        Press("ButtonDesignNew");

        // Alias Clients keeps the report's name; the match starts at the header row because the
        // table's caption comes first, and each data row follows in Id, Name, City order.
        string html = Press("WebDesigner1$Preview", alias: "Clients");

        Assert.Contains("<tr><th>Id</th><th>Name</th><th>City</th></tr><tr><td>1</td><td>Ada Byrne</td><td>Dublin</td></tr><tr><td>2</td><td>Jon Tamm</td><td>Tallinn</td></tr>", html);
    }
}
