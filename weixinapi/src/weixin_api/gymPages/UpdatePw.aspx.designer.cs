namespace weixin_api.gymPages
{
    public partial class UpdatePwdNew
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm cd_form;
        protected global::System.Web.UI.WebControls.HiddenField hidlogintype;
        protected global::System.Web.UI.WebControls.HiddenField hidBusinessNum;
        protected global::System.Web.UI.HtmlControls.HtmlInputPassword oldpwd;
        protected global::System.Web.UI.HtmlControls.HtmlInputPassword newpwd;
        protected global::System.Web.UI.HtmlControls.HtmlInputPassword confirmpwd;
        protected global::System.Web.UI.WebControls.Button btnUpdatePwd;
        protected global::System.Web.UI.WebControls.Button btnBack;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spanTitle;
    }
}
