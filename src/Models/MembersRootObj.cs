using System.Collections.Generic;

namespace QuanoDor.Models
{
    /// <summary>
    /// A mentor's members and chat rooms, with the signed-in user's statuses under that mentor.
    /// The statuses are 1 (on) or 0 (off).
    /// </summary>
    public class MembersRootObj
    {
        public int chat_status { get; set; }
        public int private_status { get; set; }
        public int buysell_status { get; set; }
        public List<Members> MembersList { get; set; }
        public List<Members> ChatRoomsList { get; set; }
    }
}
