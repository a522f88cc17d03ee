/*
 * Opens the Stimulsoft web designer in three ways: on a report the user uploads, on a report file
 * from the Reports folder chosen in the drop-down, or on a new report with the XML data set
 * registered. The designer's save event writes the report to a fixed folder. Its preview event
 * supplies the same XML data set that new reports get.
 */
using System;
using System.IO;
using System.Web;
using System.Data;
using System.Web.UI;
using Stimulsoft.Report;


public partial class Default : System.Web.UI.Page
{
    protected void ButtonDesignFile_Click(object sender, EventArgs e)
    {
        if (FileReport.PostedFile != null && FileReport.PostedFile.FileName.Length > 0 && FileReport.PostedFile.InputStream != null)
        {
            StiReport report = new StiReport();
            report.Load(FileReport.PostedFile.InputStream);
            WebDesigner1.Design(report);
        }
    }

    protected void ButtonDesignServer_Click(object sender, EventArgs e)
    {
        if (DropDownListReport.Text != null && DropDownListReport.Text.Length > 0)
        {
            string sPath = System.Web.HttpContext.Current.Server.MapPath(string.Empty);
            string sFile = sPath + @"\Reports\" + DropDownListReport.Text;

            StiReport report = new StiReport();
            report.Load(sFile);

            try
            {
                WebDesigner1.Design(report);
            }
            catch (Exception ex)
            {
                // A failure in Design is not rethrown; only its message is kept as the report
                // alias.
                report.ReportAlias = ex.Message;
            }
        }
    }

    protected void ButtonDesignNew_Click(object sender, EventArgs e)
    {
        string sPath = System.Web.HttpContext.Current.Server.MapPath(string.Empty);
        StiReport report = new StiReport();

        DataSet dataSetData = new DataSet();
        dataSetData.ReadXml(sPath + @"\Data\TALVANIAUserDefinedReport.xml");
        dataSetData.ReadXmlSchema(sPath + @"\Data\TALVANIAUserDefinedReport.xsd");
        report.RegData(dataSetData);
        report.Dictionary.Synchronize();
        WebDesigner1.Design(report);
    }

    protected void ButtonGTMCall_Click(object sender, EventArgs e)
    {

    }

    protected void WebDesigner1_SaveReport(object sender, Stimulsoft.Report.Web.StiWebDesigner.StiSaveReportEventArgs e)
    {
        // Path.GetFileName keeps only the last part of the alias, so an alias of Sub\Sales is
        // saved as Sales.MRT. FileMode.Create overwrites any existing file of that name.
        string fileName = @"C:\TALVANIAAttachments\Attachments\Report\" + Path.GetFileName(e.Report.ReportAlias) + ".MRT";
        FileStream stream = new FileStream(fileName, FileMode.Create);
        byte[] buffer = e.Report.SaveToByteArray();
        stream.Write(buffer, 0, buffer.Length);
        stream.Close();
    }



    protected void WebDesigner1_GetPreviewDataSet(object sender, Stimulsoft.Report.Web.StiWebDesigner.StiPreviewDataSetEventArgs e)
    {
               
        string sPath = System.Web.HttpContext.Current.Server.MapPath(string.Empty);
 
        DataSet dataSetData = new DataSet();
        // Reads the same two files as ButtonDesignNew_Click, so previews see the data a new report
        // was designed against.
        dataSetData.ReadXml(sPath + @"\Data\TALVANIAUserDefinedReport.xml");
        dataSetData.ReadXmlSchema(sPath + @"\Data\TALVANIAUserDefinedReport.xsd");

        e.PreviewDataSet = dataSetData;
    }
}
