namespace Gartanix.TALVANIA.UI.Controls
{
    public partial class EventChecker
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.TextBox TextBox1;
    }
}
