public partial class DefaultGTM
{
    protected global::System.Web.UI.WebControls.TextBox RequestGTM;

    protected global::System.Web.UI.WebControls.TextBox ResponseGTM;

    protected global::System.Web.UI.WebControls.TextBox ContentTypeGTM;

    protected global::System.Web.UI.WebControls.TextBox URLGTM;

    protected global::System.Web.UI.WebControls.TextBox MethodGTM;
}
