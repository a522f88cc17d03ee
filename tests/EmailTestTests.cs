/*
 * Posts EmailTest.aspx's mail form and checks three results: the ProcessMsg text the page shows,
 * the mail file the host drops under runtime/mail/new, and any entry added under
 * runtime/eventlog/Application. WithSettings changes Web.config's appSettings for a single test;
 * with MailTestMode on, the typed recipient is replaced by a test mailbox and shows up in the body
 * as an Email To line instead.
 */
using Xunit;

public class EmailTestTests
{
    /// <summary>
    /// Each call opens a fresh page, so no form state carries over from an earlier send.
    /// </summary>
    private static string Send(string from, string to, out string page)
    {
        WebPage email = new WebPage("reports/Pages/EmailTest.aspx");
        string[] mails = WebPage.NewFiles("mail/new", () => email.Post(("EmailFrom", from), ("EmailTo", to), ("TextSubject", "Quarterly figures"), ("TextBody", "See the figures."), ("Email", "Send")));
        page = email.TextArea("ProcessMsg");
        // The mail is the text of the only file added during the post; none, or more than one,
        // gives null.
        return mails.Length == 1 ? mails[0] : null;
    }

    [Fact]
    public void PostedMailArrivesWithItsFields()
    {
        string mail = Send("ann@example.org", "bob@example.org", out string page);

        Assert.Contains("Email Success with NULL USERNAME/PASSWORD.", page);
        Assert.Contains("From: <ann@example.org>", mail);
        // The newline right after the address makes sure no second recipient follows on that line.
        Assert.Contains("X-RcptTo: bob@example.org\n", mail);
        Assert.Contains("Subject: Quarterly figures", mail);
        Assert.EndsWith("\n\nSee the figures.", mail.TrimEnd());
    }

    [Fact]
    public void EmptyRecipientIsReportedAndLogged()
    {
        string page = null;
        // Send runs inside NewFiles so that a log entry written while sending is caught;
        // Assert.Null checks that no mail file appeared.
        string[] entries = WebPage.NewFiles("eventlog/Application", () => Assert.Null(Send("ann@example.org", "", out page)));

        Assert.StartsWith("Email Process Started. \nCould not send e-mail. ", page);
        Assert.Contains("Could not send e-mail. ", Assert.Single(entries));
    }

    [Fact]
    public void MailTestModeSendsToTestEmailAndTheGartanixSender()
    {
        WebPage.WithSettings(() =>
        {
            string mail = Send("ann@gartanix.example", "bob@example.org", out string page);

            Assert.Contains("Email Success with NULL USERNAME/PASSWORD.", page);
            // The sender is added after the test mailbox because the sender setting is on.
            Assert.Contains("X-RcptTo: testmailbox@gartanix.example, ann@gartanix.example\n", mail);
            Assert.Contains("\n\nEmail To: bob@example.org\n", mail);
        }, ("MailTestMode", "1"), ("IncludeGartanixSender", "1"));
    }

    [Fact]
    public void WithUserNameAndPasswordMailGoesThroughSystemNetMail()
    {
        WebPage.WithSettings(() =>
        {
            string mail = Send("ann@example.org", "bob@example.org", out string page);

            Assert.Contains("Email Success with USERNAME/PASSWORD.", page);
            // With SmtpUserName and SmtpPwd set, the page reports the credentialed path, and only
            // the test mailbox gets the mail, although the sender setting is on too.
            Assert.Contains("X-RcptTo: testmailbox@gartanix.example\n", mail);
            Assert.Contains("\n\nEmail To: bob@example.org\n", mail);
        }, ("SmtpUserName", "reports"), ("SmtpPwd", "secret"), ("MailTestMode", "1"), ("IncludeGartanixSender", "1"));
    }
}
