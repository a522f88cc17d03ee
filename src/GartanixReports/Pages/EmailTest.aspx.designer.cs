public partial class EmailTest
{
    protected global::System.Web.UI.WebControls.TextBox EmailFrom;

    protected global::System.Web.UI.WebControls.TextBox EmailTo;

    protected global::System.Web.UI.WebControls.TextBox TextSubject;

    protected global::System.Web.UI.WebControls.TextBox TextBody;

    protected global::System.Web.UI.WebControls.Button Email;

    protected global::System.Web.UI.WebControls.TextBox ProcessMsg;
}
