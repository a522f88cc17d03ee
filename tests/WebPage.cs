// Drives a page of the host that ./run starts as a browser would: each post carries the hidden fields
// of the page's last response, and reads what the host writes under runtime/.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class WebPage
{
    /// <summary>
    /// Four levels up from the test output directory.
    /// </summary>
    public static readonly string Runtime = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../runtime"));

    private readonly HttpClient client = new HttpClient { BaseAddress = new Uri("http://localhost:8080/") };
    private readonly string path;

    public string Html { get; private set; }

    /// <summary>
    /// Every Post asserts this status. Set it before a post that is meant to fail.
    /// </summary>
    public HttpStatusCode ExpectedStatus { get; set; } = HttpStatusCode.OK;

    /// <summary>
    /// The initial GET provides the hidden fields, such as view state, that the first post must
    /// carry.
    /// </summary>
    public WebPage(string path)
    {
        this.path = path;
        Html = client.GetStringAsync(path).Result;
    }

    public string Post(params (string Name, string Value)[] fields) => Post(null, fields);

    public string Post(byte[] file, params (string Name, string Value)[] fields)
    {
        MultipartFormDataContent content = new MultipartFormDataContent();
        // Matches only hidden inputs written as type, name, id, value in that order, with
        // word-character names. Any other hidden field is not sent.
        foreach (Match hidden in Regex.Matches(Html, "type=\"hidden\" name=\"(\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
            content.Add(new StringContent(hidden.Groups[2].Value), hidden.Groups[1].Value);
        foreach (var field in fields)
            content.Add(new StringContent(field.Value), field.Name);
        if (file != null)
        {
            ByteArrayContent part = new ByteArrayContent(file);
            // An empty array gets the file name "" in quotes, as a browser sends a file box with
            // no file chosen.
            part.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data") { Name = "FileReport", FileName = file.Length > 0 ? "upload.mrt" : "\"\"" };
            content.Add(part);
        }
        HttpResponseMessage response = client.PostAsync(path, content).Result;
        Assert.Equal(ExpectedStatus, response.StatusCode);
        // The response replaces Html so the next post carries its hidden fields.
        return Html = response.Content.ReadAsStringAsync().Result;
    }

    public string TextArea(string name) =>
        WebUtility.HtmlDecode(Regex.Match(Html, "<textarea[^>]* name=\"" + name + "\"[^>]*>\\r?\\n?(.*?)</textarea>", RegexOptions.Singleline).Groups[1].Value);

    // The text of each file that appears in the runtime folder's subfolder while the action runs.
    public static string[] NewFiles(string folder, Action action)
    {
        // Creating the folder first lets the list of existing files be taken even on the first
        // run.
        string[] before = Directory.CreateDirectory(Path.Combine(Runtime, folder)).GetFiles().Select(f => f.FullName).ToArray();
        action();
        return Directory.GetFiles(Path.Combine(Runtime, folder)).Except(before).Select(File.ReadAllText).ToArray();
    }

    // Runs the action with the given appSettings of GartanixReports' Web.config, then puts them back;
    // the host restarts the application at each change.
    public static void WithSettings(Action action, params (string Key, string Value)[] settings)
    {
        string config = Path.Combine(Runtime, "../src/GartanixReports/Web.config");
        string original = File.ReadAllText(config);
        // Only keys already present in Web.config change their value. A missing key is not added.
        string changed = settings.Aggregate(original, (text, s) => Regex.Replace(text, "key=\"" + s.Key + "\" value=\"[^\"]*\"", "key=\"" + s.Key + "\" value=\"" + s.Value + "\""));
        try
        {
            File.WriteAllText(config, changed);
            // Waits for the host to restart the application. The sleep after restoring lets the
            // next test see the original settings.
            Thread.Sleep(3000);
            action();
        }
        finally
        {
            File.WriteAllText(config, original);
            Thread.Sleep(3000);
        }
    }
}
