/*
 * Page_Load writes one fixed error entry to the Windows Application event log. LogMessage chooses
 * the source name (SharedBase, or an underscore-prefixed variant), creates that source when it is
 * missing and then writes the entry.
 */
using System;
using System.Web;
using System.Diagnostics;

namespace Gartanix.TALVANIA.UI.Controls
{
    public partial class EventChecker : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            LogMessage("Application", "EventLog Checker", EventLogEntryType.Error, "SharedBase", 1);
        }

        /// <summary>
        /// If the source is already registered to another log, the method calls itself with one
        /// more leading underscore, until it reaches a source that is free or bound to
        /// psApplicationName. Example: SharedBase registered under System is retried as
        /// _SharedBase, which is created under Application.
        /// </summary>
        private static void LogMessage(string psApplicationName, string psMessage, EventLogEntryType pEventType, string psSource, int piCode)
        {
            const string TALVANIA = "127.0.0.1";
            const string HOST_NAME = "127.0.0.1";

            string lsEventLogName = psApplicationName,
                   lsEventSource, 
                   lsHostName = TALVANIA;

            if (psSource == null || psSource.Trim() == string.Empty)
                lsEventSource = System.Reflection.Assembly.GetExecutingAssembly().FullName + ":" + System.Reflection.Assembly.GetCallingAssembly().FullName;
            else
                lsEventSource = psSource;

            // This lookup is only a probe against TALVANIA. If it throws, later lookups use the
            // DNS host name resolved for HOST_NAME instead.
            try
            {
                EventLog.LogNameFromSourceName(lsEventSource, lsHostName);
            }
            catch
            {
                lsHostName = System.Net.Dns.GetHostEntry(HOST_NAME).HostName;
            }

            if (EventLog.SourceExists(lsEventSource) && EventLog.LogNameFromSourceName(lsEventSource, lsHostName) != lsEventLogName)
            {
                LogMessage(psApplicationName, psMessage, pEventType, "_" + lsEventSource, piCode);
            }
            else
            {
                if (!(EventLog.SourceExists(lsEventSource)))
                {
                    EventLog.CreateEventSource(lsEventSource, lsEventLogName);
                }

                EventLog Log = new EventLog(lsEventLogName, Environment.MachineName);
                Log.Source = lsEventSource;
                Log.WriteEntry(psMessage, pEventType, piCode);
            }
        }
    }
}
