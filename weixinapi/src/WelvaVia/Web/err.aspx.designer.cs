namespace WelvaVia.Web
{
    public partial class _err
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label Label_err;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
