/*
 * A chat message record with an optional nested Buysell. The static ints are eight type codes, 0
 * to 7: SENDER and RECEIVER, then left/right pairs for file, image and buy/sell. They are static
 * fields, not constants, so they can be reassigned at runtime.
 */
namespace QuanoDor.Models
{
    public class Messages
    {
        public static int SENDER = 0;
        public static int RECEIVER = 1;
        public static int FILELEFT = 2;
        public static int FILERIGHT = 3;
        public static int IMAGELEFT = 4;
        public static int IMAGERIGHT = 5;
        public static int BUYSELLLEFT = 6;
        public static int BUYSELLRIGHT = 7;

        public string _id { get; set; }
        public string id { get; set; }
        public string type { get; set; }
        public Buysell buysell { get; set; }
        public string message { get; set; }
        public string message_type { get; set; }
        public string sent_by { get; set; }
        public string file_url { get; set; }
        public string timestamp { get; set; }
        public string userName { get; set; }
        public string userImage { get; set; }
        public string initials { get; set; }
        public string text { get; set; }
        public string formatedDate { get; set; }
    }
}
