/*
 * A member record combining profile fields, chat room fields (room_id, room_name, admin_id) and
 * flags. Here status is a string, while private_status and buysell_status are ints.
 */
namespace QuanoDor.Models
{
    public class Members
    {
        public string id { get; set; }
        public string username { get; set; }
        public string email { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string status { get; set; }
        public string image { get; set; }
        public int private_status { get; set; }
        public int buysell_status { get; set; }
        public string room_id { get; set; }
        public string admin_id { get; set; }
        public string room_name { get; set; }
        public string created_at { get; set; }
        public bool isOnline { get; set; }
        public int unreadCount { get; set; }
        public string user_type { get; set; }
    }
}
