/*
 * Holds a member id and a name as plain strings.
 */
namespace WebApi.Models
{
    public class MemberSubscribe
    {
        public string memberid { get; set; }
        public string name { get; set; }
    }
}
