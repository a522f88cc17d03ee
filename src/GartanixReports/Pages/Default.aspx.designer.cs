public partial class Default
{
    protected global::System.Web.UI.WebControls.FileUpload FileReport;

    protected global::Stimulsoft.Report.Web.StiWebDesigner WebDesigner1;

    protected global::System.Web.UI.WebControls.DropDownList DropDownListReport;
}
