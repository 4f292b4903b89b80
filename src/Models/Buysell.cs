/*
 * The payload of one buy/sell alert. Every value is a string, prices included, and image holds the
 * path returned by an upload.
 */
namespace QuanoDor.Models
{
    public class Buysell
    {
        public string currency_pair { get; set; }
        public string buy_sell { get; set; }
        public string start_price { get; set; }
        public string end_price { get; set; }
        public string message { get; set; }
        public string image { get; set; }
        public string min_image { get; set; }
    }
}
