/*
 * Drives DefaultGTM.aspx, whose form sends the typed request to the typed URL and shows the
 * answer, against the meetings service on port 8082. Create posts a fixed meeting, and the tests
 * take the new meeting's id from the answer's lines and reuse it in the meeting's own URL.
 */
using System.Linq;
using Xunit;

public class DefaultGTMTests
{
    private const string Meetings = "http://localhost:8082/G2M/rest/meetings";

    private readonly WebPage page = new WebPage("reports/Pages/DefaultGTM.aspx");

    /// <summary>
    /// Posting a button's name with any value is how ASP.NET WebForms sees that button as clicked;
    /// WebPage.Post also sends the hidden fields of the previous answer.
    /// </summary>
    private string Press(string button, string url, string method, string request = "")
    {
        page.Post(("URLGTM", url), ("MethodGTM", method), ("ContentTypeGTM", "application/json"), ("RequestGTM", request), (button, "x"));
        return page.TextArea("ResponseGTM");
    }

    private string[] Create() =>
        Press("ButtonGTMCM", Meetings, "POST", "{\"subject\":\"Sprint review\",\"starttime\":\"2026-12-14T10:00:00Z\",\"endtime\":\"2026-12-14T11:00:00Z\",\"conferencecallinfo\":\"VoIP\"}").Split('\n');

    [Fact]
    public void CreateShowsTheResponseAndTheFieldsParsedFromIt()
    {
        string[] lines = Create();

        // The text holds the raw JSON on the first line, then joinURL, maxParticipants,
        // uniqueMeetingId, conferenceCallInfo and meetingid one per line; the closing newline
        // leaves an empty last element, so index 5 is the meeting id.
        string id = lines[5];
        // The keys must come in the service's order, and the joinURL ends in the same id: an id of
        // 3 gives a joinURL ending in join/3.
        Assert.Equal("[{\"joinURL\":\"http://localhost:8082/join/" + id + "\",\"maxParticipants\":26,\"uniqueMeetingId\":" + id + ",\"conferenceCallInfo\":\"VoIP\",\"meetingid\":" + id + "}]", lines[0]);
        Assert.Equal(new[] { "http://localhost:8082/join/" + id, "26", id, "VoIP", id, "" }, lines.Skip(1));
    }

    [Fact]
    public void GetUpdateAndDeleteWorkOnTheCreatedMeeting()
    {
        string meeting = Meetings + "/" + Create()[5];

        Assert.Contains("\"subject\":\"Sprint review\"", Press("ButtonGTMGM", meeting, "GET"));
        // PUT and DELETE answer 204 with no body, so the text area stays empty.
        Assert.Equal("", Press("ButtonGTMUM", meeting, "PUT", "{\"subject\":\"Planning\"}"));
        Assert.Contains("\"subject\":\"Planning\"", Press("ButtonGTMGM", meeting, "GET"));
        Assert.Equal("", Press("ButtonGTMDM", meeting, "DELETE"));
        // After the delete the service answers 404, and the page shows the WebException message
        // instead of a body.
        Assert.Equal("The remote server returned an error: (404) Not Found.", Press("ButtonGTMGM", meeting, "GET"));
    }
}
