/*
 * On postback, Page_Load sends one email built from the addresses, subject and body in the page's
 * text boxes, and reports progress and errors in ProcessMsg. SendEmail chooses between two mail
 * stacks by configuration. When both the SMTP user name and password settings are non-blank, it
 * uses System.Net.Mail with those credentials; otherwise it uses System.Web.Mail with only the
 * server name. Both paths strip spaces from addresses, attach semicolon-separated files and apply
 * the same test-mode redirection. Any exception is written to the Windows event log through
 * LogMessage and echoed in ProcessMsg.
 */
using System;

using System.Web;
using System.Web.UI;
using System.Net.Mail;
using System.Web.UI.WebControls;

public partial class EmailTest : System.Web.UI.Page
{
    /// <summary>
    /// Names of appSettings keys read by SendEmail.
    /// </summary>
    private const string ENVIRONMENT_SETTING = "MailTestMode";
    private const string SMTP_SERVER = "SmtpServer";
    private const string SMTP_AUTH_USERNAME = "SmtpUserName";
    private const string SMTP_AUTH_PWD = "SmtpPwd";
    private const string SMTP_AUTH_DOMAIN = "SmtpDomain";
    private const string INCLUDE_Gartanix_SENDER = "IncludeGartanixSender";

    /// <summary>
    /// Both fields start empty and nothing on this page sets them, so sent mail has no display name
    /// and no Reply-To unless a caller assigns them first.
    /// </summary>
    public string REPLY_TO = "";
    public string EmailAddressDisplayName = "";

    private void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            // The postback sends plain text with no CC, BCC, attachments, signature or receipt
            // request.
            SendEmail(EmailFrom.Text, EmailTo.Text, "", "", TextSubject.Text, TextBody.Text, System.Web.Mail.MailFormat.Text, false, "", false);
        }

    }

    public void SendEmail(string psFrom, string psTo, string psCC, string psBCC, string psSubject, string psTextMessage, System.Web.Mail.MailFormat poMailFormat, bool pbAddGartanixSignatureBlock, string psAttachmentPath, bool pbolReturnReceipt)
    {
        try
        {
            ProcessMsg.Text = "Email Process Started. " + '\n';

            // Both credentials must be present and non-blank to take the authenticated path; if
            // either is missing, mail goes through the System.Web.Mail branch below.
            if (System.Configuration.ConfigurationSettings.AppSettings[SMTP_AUTH_USERNAME] != null && System.Configuration.ConfigurationSettings.AppSettings[SMTP_AUTH_USERNAME].Trim() != "" &&
                System.Configuration.ConfigurationSettings.AppSettings[SMTP_AUTH_PWD] != null && System.Configuration.ConfigurationSettings.AppSettings[SMTP_AUTH_PWD].Trim() != "")
            {
                // Create a new MailMessage Object Instance
                MailMessage mailMsg = new MailMessage();

                // A MailMessage has a From property for the sender, a To property for specifying a recepient, a Subject which is the Email Subject, and a Body which is the message
                if (pbAddGartanixSignatureBlock)
                {
                    // The signature option only appends three blank lines; no signature text is
                    // added.
                    psTextMessage += "\n\n\n";
                }
                if (EmailAddressDisplayName.Trim() != string.Empty)
                    mailMsg.From = new MailAddress(psFrom.Replace(" ", string.Empty), EmailAddressDisplayName.Trim());
                else
                    mailMsg.From = new MailAddress(psFrom.Replace(" ", string.Empty));

                mailMsg.To.Add(psTo.Replace(" ", string.Empty));
                if (psCC != "" && psCC != null)
                {
                    mailMsg.CC.Add(psCC.Replace(" ", string.Empty));
                }
                if (psBCC != "" && psBCC != null)
                {
                    mailMsg.Bcc.Add(psBCC.Replace(" ", string.Empty));
                }

                mailMsg.Subject = psSubject;
                mailMsg.Body = psTextMessage;

                if (REPLY_TO.Trim() != string.Empty)
                    mailMsg.ReplyTo = new MailAddress(REPLY_TO.Trim());

                if (pbolReturnReceipt)
                {
                    // Both receipt headers point back at the To address, not the sender.
                    mailMsg.Headers.Add("Return-Receipt-To", psTo.Replace(" ", string.Empty));
                    mailMsg.Headers.Add("Disposition-Notification-To", psTo.Replace(" ", string.Empty));
                }

                // Paths are separated by semicolons and empty pieces are skipped, so the empty
                // string from Page_Load adds no attachment. A null path throws and lands in the
                // catch.
                string[] strAttachmentList = psAttachmentPath.Split(';');
                foreach (string strFilePath in strAttachmentList)
                {
                    if (strFilePath.Trim() != "")
                    {
                        Attachment attachment = new Attachment(strFilePath);
                        mailMsg.Attachments.Add(attachment);
                    }
                }
                // Only the exact value 1 turns test mode on. All mail then goes to the TestEmail
                // setting or the fixed fallback mailbox, and the original To list is prefixed to
                // the body. CC and BCC are cleared, so only the test address, and possibly the
                // sender, receive it.
                if (System.Configuration.ConfigurationSettings.AppSettings[ENVIRONMENT_SETTING] == "1")
                {
                    string lsEmailTo;
                    if (System.Configuration.ConfigurationSettings.AppSettings["TestEmail"] != null)
                    {
                        lsEmailTo = System.Configuration.ConfigurationSettings.AppSettings["TestEmail"];
                    }
                    else
                    {
                        lsEmailTo = "Test_Email_Is_Null <testmailbox@gartanix.example>";
                    }
                    mailMsg.Body = "Email To: " + mailMsg.To.ToString() + "\n\n\n" + mailMsg.Body;
                    string assignedAddress = psFrom.Replace(" ", string.Empty);
                    if (System.Configuration.ConfigurationSettings.AppSettings[INCLUDE_Gartanix_SENDER] != null && System.Configuration.ConfigurationSettings.AppSettings[INCLUDE_Gartanix_SENDER] == "1")
                    {
                        if (assignedAddress.ToLower().IndexOf("@gartanix.example") > 0)
                            lsEmailTo = lsEmailTo + ", " + assignedAddress;
                    }
                    mailMsg.To.Clear();
                    mailMsg.To.Add(lsEmailTo);
                    mailMsg.CC.Clear();
                    mailMsg.Bcc.Clear();
                }

                // The server setting is trimmed without a null check, so a missing SmtpServer key
                // throws here and is reported by the catch.
                SmtpClient client = new SmtpClient(System.Configuration.ConfigurationSettings.AppSettings[SMTP_SERVER].Trim());
                client.UseDefaultCredentials = false;
                System.Net.NetworkCredential myCreds = new System.Net.NetworkCredential(System.Configuration.ConfigurationSettings.AppSettings[SMTP_AUTH_USERNAME].Trim(), System.Configuration.ConfigurationSettings.AppSettings[SMTP_AUTH_PWD].Trim());
                client.Credentials = myCreds;

                // Send the MailMessage (that is the email), client.Send has overloads
                client.Send(mailMsg);
                ProcessMsg.Text += "Email Success with USERNAME/PASSWORD. " + '\n';
            }
            else
            {
                System.Web.Mail.MailMessage mailMsg = new System.Web.Mail.MailMessage();

                if (pbAddGartanixSignatureBlock)
                {
                    psTextMessage += "\n\n\n";
                }

                // System.Web.Mail holds addresses as plain strings, so recipients stay in whatever
                // separated form the caller gave, minus spaces.
                mailMsg.From = psFrom.Replace(" ", string.Empty);
                mailMsg.To = psTo.Replace(" ", string.Empty);
                if (psCC != "" && psCC != null)
                {
                    mailMsg.Cc = psCC.Replace(" ", string.Empty);
                }
                if (psBCC != "" && psBCC != null)
                {
                    mailMsg.Bcc = psBCC.Replace(" ", string.Empty);
                }
                mailMsg.Subject = psSubject;
                mailMsg.Body = psTextMessage;
                // Only this branch applies poMailFormat; the System.Net.Mail branch keeps the
                // default plain-text body.
                mailMsg.BodyFormat = poMailFormat;

                if (pbolReturnReceipt)
                {
                    mailMsg.Headers.Add("Return-Receipt-To", psTo.Replace(" ", string.Empty));
                    mailMsg.Headers.Add("Disposition-Notification-To", psTo.Replace(" ", string.Empty));
                }

                // Attach attachments;
                string[] strAttachmentList = psAttachmentPath.Split(';');
                foreach (string strFilePath in strAttachmentList)
                {
                    if (strFilePath.Trim() != "")
                    {
                        System.Web.Mail.MailAttachment attachment = new System.Web.Mail.MailAttachment(strFilePath);
                        mailMsg.Attachments.Add(attachment);
                    }
                }
                if (System.Configuration.ConfigurationSettings.AppSettings[ENVIRONMENT_SETTING] == "1")
                {
                    string lsEmailTo;
                    if (System.Configuration.ConfigurationSettings.AppSettings["TestEmail"] != null)
                    {
                        lsEmailTo = System.Configuration.ConfigurationSettings.AppSettings["TestEmail"];
                    }
                    else
                    {
                        lsEmailTo = "Test_Email_Is_Null <testmailbox@gartanix.example>";
                    }
                    mailMsg.Body = "Email To: " + mailMsg.To + "\n\n\n" + mailMsg.Body;
                    string assignedAddress = psFrom.Replace(" ", string.Empty);
                    if (System.Configuration.ConfigurationSettings.AppSettings[INCLUDE_Gartanix_SENDER] != null && System.Configuration.ConfigurationSettings.AppSettings[INCLUDE_Gartanix_SENDER] == "1")
                    {
                        // Same sender rule as above, but joined with a semicolon, the list
                        // separator this string-based API expects.
                        if (assignedAddress.ToLower().IndexOf("@gartanix.example") > 0)
                            lsEmailTo = lsEmailTo + "; " + assignedAddress;
                    }
                    mailMsg.To = lsEmailTo;
                    mailMsg.Cc = "";
                    mailMsg.Bcc = "";
                }

                // SmtpServer is a static setting shared across the process and must be set before
                // Send.
                System.Web.Mail.SmtpMail.SmtpServer = System.Configuration.ConfigurationSettings.AppSettings[SMTP_SERVER].Trim();
                System.Web.Mail.SmtpMail.Send(mailMsg);
                ProcessMsg.Text += "Email Success with NULL USERNAME/PASSWORD. " + '\n';
            }
        }
        catch (Exception ex)
        {
            // The event log is written before ProcessMsg is updated. If LogMessage throws, that
            // exception leaves SendEmail and the page shows no error line.
            LogMessage("Application", "Could not send e-mail. " + ex.Message, System.Diagnostics.EventLogEntryType.Error, "SharedBase", 1);
            ProcessMsg.Text += "Could not send e-mail. " + ex.Message + '\n';
        }
    }

    /// <summary>
    /// Same logic as the EventChecker page. It picks or derives an event source and retries with an
    /// underscore prefix while that source belongs to another log. It then creates the source if
    /// missing and writes to psApplicationName on this machine.
    /// </summary>
    private static void LogMessage(string psApplicationName, string psMessage, System.Diagnostics.EventLogEntryType pEventType, string psSource, int piCode)
    {
        const string TALVANIA = "127.0.0.1";
        const string HOST_NAME = "127.0.0.1";

        string lsEventLogName = psApplicationName,
               lsEventSource,
               lsHostName = TALVANIA;

        // A blank source is replaced by the executing and calling assembly full names joined with
        // a colon.
        if (psSource == null || psSource.Trim() == string.Empty)
            lsEventSource = System.Reflection.Assembly.GetExecutingAssembly().FullName + ":" + System.Reflection.Assembly.GetCallingAssembly().FullName;
        else
            lsEventSource = psSource;

        try
        {
            System.Diagnostics.EventLog.LogNameFromSourceName(lsEventSource, lsHostName);
        }
        catch
        {
            lsHostName = System.Net.Dns.GetHostEntry(HOST_NAME).HostName;
        }

        if (System.Diagnostics.EventLog.SourceExists(lsEventSource) && System.Diagnostics.EventLog.LogNameFromSourceName(lsEventSource, lsHostName) != lsEventLogName)
        {
            LogMessage(psApplicationName, psMessage, pEventType, "_" + lsEventSource, piCode);
        }
        else
        {
            if (!(System.Diagnostics.EventLog.SourceExists(lsEventSource)))
            {
                System.Diagnostics.EventLog.CreateEventSource(lsEventSource, lsEventLogName);
            }

            System.Diagnostics.EventLog Log = new System.Diagnostics.EventLog(lsEventLogName, System.Environment.MachineName);
            Log.Source = lsEventSource;
            Log.WriteEntry(psMessage, pEventType, piCode);
        }
    }
}
