// Stand-in for Stimulsoft Reports' web designer, not the real product: it shows the report's alias in a box
// that the user can edit, its data sources with their columns, and a Save and a Preview button, and it keeps
// the report in the view state across postbacks.
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Stimulsoft.Report.Web
{
    public class StiWebDesigner : WebControl
    {
        public class StiSaveReportEventArgs : EventArgs
        {
            public StiReport Report { get; set; }
        }

        public class StiPreviewDataSetEventArgs : EventArgs
        {
            public DataSet PreviewDataSet { get; set; }
        }

        public event EventHandler<StiSaveReportEventArgs> SaveReport;

        public event EventHandler<StiPreviewDataSetEventArgs> GetPreviewDataSet;

        private DataSet previewDataSet;

        protected override HtmlTextWriterTag TagKey => HtmlTextWriterTag.Div;

        public void Design(StiReport report)
        {
            ViewState["Report"] = report.SaveToByteArray();
        }

        private StiReport DesignedReport()
        {
            byte[] saved = ViewState["Report"] as byte[];
            if (saved == null)
                return null;
            StiReport report = new StiReport();
            report.Load(new MemoryStream(saved));
            return report;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            StiReport report = DesignedReport();
            if (!Page.IsPostBack || report == null)
                return;
            report.ReportAlias = Page.Request.Form[UniqueID + "$Alias"];
            Design(report);
            if (Page.Request.Form[UniqueID + "$Save"] != null && SaveReport != null)
                SaveReport(this, new StiSaveReportEventArgs { Report = report });
            if (Page.Request.Form[UniqueID + "$Preview"] != null && GetPreviewDataSet != null)
            {
                StiPreviewDataSetEventArgs args = new StiPreviewDataSetEventArgs();
                GetPreviewDataSet(this, args);
                previewDataSet = args.PreviewDataSet;
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            StiReport report = DesignedReport();
            if (report == null)
                return;
            writer.Write("<input name=\"{0}$Alias\" value=\"{1}\" />", UniqueID, HttpUtility.HtmlAttributeEncode(report.ReportAlias));
            foreach (var source in report.Dictionary.DataSources)
                writer.Write("<p>{0}: {1}</p>", HttpUtility.HtmlEncode(source.Key), HttpUtility.HtmlEncode(string.Join(", ", source.Value)));
            writer.Write("<input type=\"submit\" name=\"{0}$Save\" value=\"Save\" /><input type=\"submit\" name=\"{0}$Preview\" value=\"Preview\" />", UniqueID);
            if (previewDataSet == null)
                return;
            foreach (DataTable table in previewDataSet.Tables)
            {
                writer.Write("<table><caption>{0}</caption><tr>", HttpUtility.HtmlEncode(table.TableName));
                foreach (DataColumn column in table.Columns)
                    writer.Write("<th>{0}</th>", HttpUtility.HtmlEncode(column.ColumnName));
                foreach (DataRow row in table.Rows)
                    writer.Write("</tr><tr><td>{0}</td>", string.Join("</td><td>", Array.ConvertAll(row.ItemArray, v => HttpUtility.HtmlEncode(v.ToString()))));
                writer.Write("</tr></table>");
            }
        }
    }
}
