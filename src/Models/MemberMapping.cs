/*
 * A minimal member record: id, user name and image.
 */
namespace QuanoDor.Models
{
    public class MemberMapping
    {
        public string id { get; set; }
        public string username { get; set; }
        public string image { get; set; }
    }
}
