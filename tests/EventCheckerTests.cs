/*
 * Opening EventChecker.aspx must add one Application log file: an entry of type 1 from source
 * SharedBase whose text, less trailing NULs, ends with EventLog Checker.
 */
using System.Linq;
using Xunit;

public class EventCheckerTests
{
    [Fact]
    public void OpeningThePageWritesTheEntryToTheApplicationLog()
    {
        string[] entries = WebPage.NewFiles("eventlog/Application", () => new WebPage("EventChecker.aspx"));

        string entry = Assert.Single(entries);
        Assert.Contains("EntryType: 1", entry);
        Assert.Contains("Source: SharedBase", entry);
        Assert.EndsWith("EventLog Checker", entry.TrimEnd('\0'));
    }
}
