/*
 * Static helpers for checking input and building display strings: email matching, a UTC timestamp,
 * reformatting such timestamps for local display, initials from a name and a thumbnail file name.
 * The two parsing helpers catch every exception and return "" or null instead.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace QuanoDor.Helpers
{
    public class Utility
    {
        public static bool IsValidEmail(string emailaddress)
        {
            string MatchEmailPattern =
               @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,3})+)$";

            Regex rx = new Regex(MatchEmailPattern);
            return rx.Match(emailaddress).Success;
        }

        /// <summary>
        /// The local time is converted to UTC and written with milliseconds and a literal Z, 24
        /// characters long, which is the shape getFormatedDate reads first.
        /// </summary>
        public static string getCurrentTimestamp()
        {
            DateTime now = DateTime.Now;
            now = now.ToUniversalTime();
            string date= now.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
            return date;
        }

        public static string getFormatedDate(string date)
        {
            try
            {
                DateTime dateObj;
                // The length picks the fraction digits: 24 characters means three, 23 means two,
                // and any other length is tried with one.
                if (date.Length == 24)
                {
                    dateObj = DateTime.ParseExact(date, "yyyy-MM-dd'T'HH:mm:ss.fff'Z'", null);
                }
                else if (date.Length == 23)
                {
                    dateObj = DateTime.ParseExact(date, "yyyy-MM-dd'T'HH:mm:ss.ff'Z'", null);
                }
                else
                {
                    dateObj = DateTime.ParseExact(date, "yyyy-MM-dd'T'HH:mm:ss.f'Z'", null);
                }

                // ParseExact gives a time of unspecified kind, and ToLocalTime treats that kind as
                // UTC.
                DateTime dat = dateObj.ToLocalTime();
                string formetedDate = string.Format("{0:dd-MM-yyyy hh:mm tt}", dat);
                return formetedDate;
            }
            catch
            {
                // A null date, a wrong length or text that does not parse all end here as "".
                return "";
            }
        }

        /// <summary>
        /// For example, "john smith" gives "JS", "alice" gives "AL", "a" gives "A" and "" gives "".
        /// </summary>
        public static string getInitials(String name)
        {
            string[] strsplit = name.Split(' ');
            if (strsplit.Length > 1)
            {
                string str1 = strsplit[0].ToUpper();
                string str2 = strsplit[1].ToUpper();
                return str1[0] + "" + str2[0];
            }
            else if (strsplit.Length == 1)
            {
                string str = strsplit[0].ToUpper();
                if (str.Length > 1)
                {
                    return str[0] + "" + str[1];
                }
                else if (str.Length == 1)
                {
                    return str[0] + "";
                }
                else
                {
                    return "";
                }

            }
            else
            {
                return "";
            }

        }

        public static string getMinImageName(string img)
        {
            try
            {
                string minImage = null;
                // For example, "photo.jpg" gives "photo_min.jpg" and "a.b.png" gives
                // "a.b_min.png". A name without a dot makes Substring throw, so it returns null,
                // as do null and "".
                if (img != null && img.Length > 0)
                {
                    var imagName = img.Split('.').Last();
                    minImage = img.Substring(0, img.Length - imagName.Length - 1) + "_min" + "." + imagName;
                }
                return minImage;
            }
            catch
            {
                return null;
            }
        }
    }
}
