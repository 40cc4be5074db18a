/*
 * Holds four string properties with no defaults, so each starts as null.
 */
using System.Web;

namespace weixin_api.Model
{
    public class Hyxx
    {
        public string hykh { get; set; }
        public string hyxm { get; set; }
        public string mm { get; set; }
        public string yddh { get; set; }
    }
}
