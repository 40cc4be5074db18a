/*
 * Staff access token, matched against request headers until its ExpireTime.
 */
using System;

namespace Server.Models
{
    /// <summary>
    /// 员工的访问令牌
    /// </summary>
    public class Token
    {
        public int StaffId { get; set; }
        public Guid SignToken { get; set; }
        public DateTime ExpireTime { get; set; }
    }
}
