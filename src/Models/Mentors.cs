/*
 * A mentor record. Here status is an int, unlike the string status in Members.
 */
namespace QuanoDor.Models
{
    public class Mentors
    {
        public string admin_id { get; set; }
        public string username { get; set; }
        public string email { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public int status { get; set; }
    }
}
