/*
 * Page with an empty Page_Load and an empty Button1_Click handler, so loading it or clicking
 * Button1 runs no code-behind logic.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace weixin_api.gymPages
{
    public partial class MemberYuyue : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
        protected void Button1_Click(object sender, EventArgs e)
        { 
        
        }
    }
}
