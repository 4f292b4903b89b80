/*
 * Exercises the app's helpers both directly and inside a simulated phone session. The pure string,
 * date, email and upload-form helpers are called on their own. The preference, snackbar and
 * mentor-list helpers run through the phone's Run, so that Mvx.Resolve finds the services that
 * session registered. Preferences are written in one session and read again after Restart to show
 * they persist. The last test drives screens with Step commands and samples the main view model's
 * Counter over time to check when it advances.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Android.Graphics;
using MvvmCross.Platform;
using Newtonsoft.Json.Linq;
using QuanoDor.Droid.Helpers;
using QuanoDor.Droid.Views;
using QuanoDor.Helpers;
using QuanoDor.Interfaces;
using QuanoDor.WebServices;
using Xunit;

namespace QuanoDor.Tests
{
    /// <summary>The helpers, called as the app calls them.</summary>
    public class HelperTests
    {
        [Fact]
        public void Initials_are_the_first_letters_of_two_words_or_the_first_two_of_one()
        {
            // Two words give the first letter of each, upper-cased. One word gives its first two
            // letters.
            Assert.Equal("AL", Utility.getInitials("ann lee"));
            Assert.Equal("BO", Utility.getInitials("bob"));
            // A one-character word cannot supply two letters, so only that letter comes back.
            Assert.Equal("X", Utility.getInitials("x"));
        }

        [Fact]
        public void Min_image_name_goes_before_the_last_extension_or_is_null()
        {
            // The suffix goes only before the last dot, so the inner dot of "a.b" survives: "a.b"
            // + "_min" + ".png".
            Assert.Equal("/uploads/a.b_min.png", Utility.getMinImageName("/uploads/a.b.png"));
            // A name with no dot, and the empty name, both give null rather than a changed string.
            Assert.Null(Utility.getMinImageName("noextension"));
            Assert.Null(Utility.getMinImageName(""));
        }

        [Fact]
        public void Formatted_date_reads_three_two_or_one_fraction_digits_as_utc()
        {
            // The expected text converts the UTC instant to the machine's local zone, so the
            // assertions hold in any time zone; the format uses a 12-hour clock with AM/PM.
            string expected = new DateTime(2026, 12, 1, 8, 5, 0, DateTimeKind.Utc).ToLocalTime().ToString("dd-MM-yyyy hh:mm tt");
            Assert.Equal(expected, Utility.getFormatedDate("2026-12-01T08:05:00.123Z"));
            Assert.Equal(expected, Utility.getFormatedDate("2026-12-01T08:05:00.12Z"));
            Assert.Equal(expected, Utility.getFormatedDate("2026-12-01T08:05:00.1Z"));
            // Without any fraction digits the input is not accepted, and the result is an empty
            // string rather than an exception.
            Assert.Equal("", Utility.getFormatedDate("2026-12-01T08:05:00Z"));
            // Only the length of the timestamp is pinned here, not its content.
            Assert.Equal(24, Utility.getCurrentTimestamp().Length);
        }

        [Fact]
        public void Email_needs_a_name_a_host_and_labels_of_two_or_three_letters()
        {
            Assert.True(Utility.IsValidEmail("ann.lee@mail.co.uk"));
            // The host has a label of more than three letters, which the pattern rejects.
            Assert.False(Utility.IsValidEmail("ann@mail.example.com"));
            // A host with no dot-separated label also fails.
            Assert.False(Utility.IsValidEmail("ann@example"));
        }

        [Fact]
        public async System.Threading.Tasks.Task Upload_form_holds_the_file_and_marks_buy_sell_pictures()
        {
            // Passing true marks the picture as buy/sell. The form carries a "file" part with the
            // raw bytes and file name, and a JSON "data" part.
            var form = RequestParameter.SocektUploadFile(new MemoryStream(new byte[] { 1, 2, 3 }), "chart.png", true);
            var file = form.Single(p => p.Headers.ContentDisposition.Name == "file");
            Assert.Equal("chart.png", file.Headers.ContentDisposition.FileName);
            Assert.Equal(new byte[] { 1, 2, 3 }, await file.ReadAsByteArrayAsync());
            Assert.Equal("buysell", (string)Data(form)["message_type"]);
            // Without the flag, message_type is absent from the JSON, so the JObject indexer
            // yields null.
            Assert.Null(Data(RequestParameter.SocektUploadFile(new MemoryStream(), "a.pdf"))["message_type"]);
        }

        /// <summary>
        /// Takes the single part named "data" and parses its text as JSON, blocking on Result.
        /// Single throws if that part is missing or repeated.
        /// </summary>
        static JObject Data(MultipartFormDataContent form)
        {
            return JObject.Parse(form.Single(p => p.Headers.ContentDisposition.Name == "data").ReadAsStringAsync().Result);
        }

        [Fact]
        public void Mentor_list_is_asked_by_the_user_id_without_its_mentor_prefix()
        {
            // The stored profile JSON and user type are the values the request-path helpers read
            // back through ISharedPref.
            var phone = Session.Start();
            phone.Run(() => Mvx.Resolve<ISharedPref>().PutString(Constants.UserProfileKey, "{\"user_id\":\"mentor_2\"}"));
            phone.Run(() => Mvx.Resolve<ISharedPref>().PutString(Constants.UserType, "mentor"));
            // The user_id "mentor_2" becomes "2" in the mentor-list path, followed by the user
            // type.
            phone.Run(() => Assert.Equal("/api/getmentorsbyuserid-web/2/mentor", RequestParameter.GetMentorList()));
            // The room-list path keeps the full user_id next to the mentor id passed in.
            phone.Run(() => Assert.Equal("/api/get-user-rooms-by-mentorid-web/2/mentor_2/mentor", RequestParameter.GetMemberChatRoomList("2")));
        }

        [Fact]
        public void Preferences_survive_a_restart()
        {
            var phone = Session.Start();
            phone.Run(() =>
            {
                var pref = Mvx.Resolve<ISharedPref>();
                pref.PutString("name", "ann");
                pref.PutBool("flag", true);
            });
            // Restart returns a new phone, and the variable is replaced so later Runs reach the
            // restarted process.
            phone = phone.Restart();
            phone.Run(() =>
            {
                var pref = Mvx.Resolve<ISharedPref>();
                Assert.IsType<SharedPrefHelper>(pref);
                Assert.Equal("ann", pref.GetString("name"));
                Assert.True(pref.GetBool("flag"));
                // A missing key reads as an empty string, not null, and IsContains reports it as
                // absent.
                Assert.Equal("", pref.GetString("missing"));
                Assert.False(pref.IsContains("missing"));
            });
        }

        [Fact]
        public void Snackbar_shows_the_message_on_the_current_screen()
        {
            var phone = Session.Start();
            phone.Run(() => Mvx.Resolve<ISnackbar>().Show("Saved."));
            // Screen returns the current screen as text, and a shown snackbar appears in it as a
            // "snackbar:" line.
            Assert.Contains("snackbar: Saved.", phone.Screen());
        }

        [Fact]
        public void Circle_crops_the_centre_square_and_draws_it_inset()
        {
            var source = Bitmap.CreateBitmap(300, 200, Bitmap.Config.Argb8888);
            var circle = new QuanoDor.Droid.Utils.Utility.Circle().Transform(source);
            // For a 300x200 source, the square side is the smaller dimension, 200.
            Assert.Equal((200, 200), (circle.Width, circle.Height));
            Assert.Equal(Bitmap.Config.Argb8888, circle.GetConfig());
            // The centre is at half the side, 100,100, and the radius is 95, five pixels inside
            // the 100 half-side.
            Assert.Equal("circle 100,100 r 95 shader 200x200 antialias", Assert.Single(circle.Drawn));
            // Transform recycles its input, so callers must not reuse the source bitmap.
            Assert.True(source.IsRecycled);
        }

        [Fact]
        public void Main_screen_counter_ticks_while_shown_stops_when_covered_and_ends_with_the_screen()
        {
            var phone = Session.OpenChat("member_list", 1, "No record found.");
            // The cast holds only while MainActivity is on top of the stack.
            var main = ((MainActivity)phone.TopActivity).ViewModel;
            int shown = main.Counter;
            // While shown, the counter must advance at least twice within five seconds.
            Assert.True(SpinWait.SpinUntil(() => main.Counter >= shown + 2, 5000));
            phone.Step("tap fileSecond");
            Thread.Sleep(500);
            // After a 500 ms settle, the value read here must stay unchanged over the following
            // 1.5 s while the screen is covered.
            int covered = main.Counter;
            Thread.Sleep(1500);
            Assert.Equal(covered, main.Counter);
            // Answering deny uncovers the screen, and the counter must resume.
            phone.Step("deny");
            Assert.True(SpinWait.SpinUntil(() => main.Counter > covered, 5000));
            phone.Step("back");
            // The second back lands on the mentor list, which means the main screen has closed.
            Assert.StartsWith("== MentorListView ==", phone.Step("back"));
            Thread.Sleep(500);
            // Once the screen has closed, the counter must stay frozen.
            int closed = main.Counter;
            Thread.Sleep(1500);
            Assert.Equal(closed, main.Counter);
        }
    }
}
