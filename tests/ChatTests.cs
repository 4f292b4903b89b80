/*
 * Drives the chat screen end to end on a simulated phone whose screen comes back as text from
 * Step, Do, Wait and Screen. Each message row reads as index, sender (You for the signed-in user
 * 11), initials or picture, date and content. OtherSide objects act as other users, who send to
 * the phone and catch what it sends. Session.Admin pushes admin events to the server, and Requests
 * records the URLs fetched. Several tests also read the chat view model from phone.Chat() to check
 * paging, socket and filter state.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using QuanoDor.Helpers;
using QuanoDor.ViewModels;
using Xunit;

namespace QuanoDor.Tests
{
    /// <summary>The chat room, with the chat server stand-in behind it.</summary>
    public class ChatTests
    {
        /// <summary>
        /// Dates go through the app's own Utility.getFormatedDate, so the expected rows follow
        /// whatever format and time zone the app renders.
        /// </summary>
        static string Date(string timestamp)
        {
            return Utility.getFormatedDate(timestamp);
        }

        [Fact]
        public void History_shows_sender_initials_or_picture_date_and_each_kind_of_message()
        {
            // Your own rows show initials and other people's rows show a picture URL. Images and
            // files show an icon and the file name. Buy/sell rows show the pair, side, start and
            // end price and the note, plus ic_download while the attached picture is not yet
            // saved.
            var phone = Session.OpenChat("member_list", 0, "Going down");
            string bob = "bob | picture http://www.chatservice.example/images/bob.png | ";
            phone.Wait("[0] " + bob + Date("2026-12-01T08:00:00.038Z") + " | Hello Ann");
            phone.Wait("[1] You | AN | " + Date("2026-12-01T08:01:00.075Z") + " | Hi Bob");
            phone.Wait("[2] " + bob + Date("2026-12-01T08:02:00.112Z") + " | imageicon | chart.png");
            phone.Wait("[3] You | AN | " + Date("2026-12-01T08:03:00.149Z") + " | pdficon | report.pdf");
            phone.Wait("[4] " + bob + Date("2026-12-01T08:04:00.186Z") + " | EUR/USD | Buy | 1.10 | 1.12 | Going up | imageicon | ic_download");
            phone.Wait("[5] You | AN | " + Date("2026-12-01T08:05:00.223Z") + " | GBP/USD | Sell | 1.30 | 1.25 | Going down");
        }

        [Fact]
        public void An_empty_chat_shows_the_no_record_view()
        {
            // This chat has no messages, so recycler_view2 is not rendered at all.
            string screen = Session.OpenChat("member_list", 1, "No record found.").Screen();
            Assert.DoesNotContain("recycler_view2", screen);
        }

        [Fact]
        public void Scrolling_to_the_top_loads_fifty_earlier_messages_until_none_remain()
        {
            var phone = Session.OpenChat("room_list", 0, "Note 55");
            var chat = phone.Chat();
            // The first load holds the newest 50 of the 55 notes, so the list starts at Note 6.
            Assert.Equal(("Note 6", 50), (chat.MessagesList[0].message, chat.MessagesList.Count));
            Assert.Contains("[0] cat | CA | " + Date("2026-12-01T08:06:00.260Z") + " | Note 1", phone.Step("scroll recycler_view2"));
            // One scroll puts Note 1 to 5 in front and skip reaches 50, yet the flag stays false
            // after that short page. The next scroll finds nothing, so skip becomes 100 and the
            // flag turns true, and a later scroll leaves skip at 100.
            Assert.Equal((55, 50, false), (chat.MessagesList.Count, chat.skip, chat.isLoadedAllMessages));
            phone.Step("scroll recycler_view2");
            Assert.Equal((55, 100, true), (chat.MessagesList.Count, chat.skip, chat.isLoadedAllMessages));
            phone.Step("scroll recycler_view2");
            Assert.Equal(100, chat.skip);
        }

        [Fact]
        public void Buy_sell_filter_lists_trade_ideas_and_refuses_anything_else()
        {
            var phone = Session.OpenChat("member_list", 0, "Going down");
            phone.Step("tap menu_filter_chat");
            // The buy/sell filter keeps only trade ideas and numbers them afresh: GBP/USD, row [5]
            // in the full list, becomes [1], and the popup closes.
            string screen = phone.Step("tap popup_item_buy_sell");
            Assert.Contains("[1] You | AN | " + Date("2026-12-01T08:05:00.223Z") + " | GBP/USD", screen);
            Assert.DoesNotContain("[2]", screen);
            Assert.DoesNotContain("popup:", screen);
            // While the filter is on, every way to send answers with the same snackbar, and Do
            // returns the refusal of typing as text.
            foreach (var view in new[] { "sendThird", "photoFirst", "fileSecond", "messageTV" })
                Assert.Contains("snackbar: Only buy/sell message is allowed when buy/sell filter is selected.", phone.Step("tap " + view));
            Assert.Contains("messageTV takes no typing", phone.Do("type messageTV hello"));
            phone.Step("tap menu_filter_chat");
            // Going back to All restores the full list, and typing is accepted again.
            Assert.Contains("[5] You", phone.Step("tap popup_item_all"));
            phone.Step("type messageTV hello");
        }

        [Fact]
        public void Sent_text_shows_as_you_here_and_on_the_other_side()
        {
            var phone = Session.OpenChat("member_list", 0, "Going down");
            using (var bob = new OtherSide("12", "1"))
            {
                // This first tap, with an empty box, sends nothing, which is why bob's count ends
                // at 1.
                phone.Step("tap sendThird");
                phone.Step("type messageTV see you at 10");
                // Sending clears the box at once, and the message then shows as row [6], after the
                // history.
                Assert.Contains("messageTV CustomEditText ''", phone.Step("tap sendThird"));
                Assert.Contains("[6] You | AN | ", phone.Wait("see you at 10"));
                var got = bob.Received(m => (string)m["message"] == "see you at 10");
                Assert.Equal(("11", "12", "Contact"), ((string)got["sent_by"], (string)got["id"], (string)got["type"]));
                Assert.Equal(1, bob.Count);
            }
        }

        [Fact]
        public void Received_message_appears_and_others_raise_the_unread_count_until_opened()
        {
            var phone = Session.OpenChat("member_list", 0, "Going down");
            using (var bob = new OtherSide("12", "1"))
            {
                bob.Send("11", "Contact", "are you there");
                phone.Wait("[6] bob | picture http://www.chatservice.example/images/bob.png | " + Date("2026-12-02T10:00:00.123Z") + " | are you there");
                // This group 5 message is the one the Traders room later counts as unread.
                bob.Send("5", "Group", "room news");
                bob.Received(m => (string)m["message"] == "room news");
            }
            phone.Step("back");
            phone.Step("back");
            Assert.Contains("[0] Traders | 1", phone.Wait("Traders | 1"));
            phone.Step("tap room_list 0");
            phone.Wait("room news");
            using (var stranger = new OtherSide("99", "1"))
            {
                phone.Subscribed();
                stranger.Send("5", "Group", "from no member");
                Assert.Contains("] " + Date("2026-12-02T10:00:00.123Z") + " | from no member", phone.Wait("from no member"));
            }
            phone.Step("back");
            phone.Step("back");
            // Opening the room has reset its unread count to 0.
            Assert.Contains("[0] Traders | 0", phone.Screen());
        }

        [Fact]
        public void Picked_picture_is_uploaded_and_shown_on_both_sides()
        {
            var phone = Session.OpenChat("member_list", 1, "No record found.");
            using (var cat = new OtherSide("13", "1"))
            {
                // Storage permission is asked for first, and the picture chooser opens only after
                // allow.
                Assert.Contains("prompt: allow android.permission.WRITE_EXTERNAL_STORAGE", phone.Step("tap photoFirst"));
                Assert.Contains("prompt: Select Picture", phone.Step("allow"));
                phone.Step("pick " + Session.TempFile("sunset.png", 10));
                Assert.Contains("[0] You | AN | ", phone.Wait("imageicon | sunset.png"));
                var got = cat.Received(m => (string)m["message"] == "sunset.png");
                Assert.Equal("image", (string)got["message_type"]);
                // The server path keeps the original file name after a dash.
                Assert.Matches("^/uploads/.*-sunset.png$", (string)got["file_url"]);
            }
        }

        [Fact]
        public void Picked_file_is_sent_when_its_kind_and_size_are_allowed()
        {
            var phone = Session.OpenChat("member_list", 1, "No record found.");
            phone.Step("tap fileSecond");
            phone.Step("allow");
            phone.Step("pick " + Session.TempFile("plan.docx", 10));
            Assert.Contains("[0] You | AN | ", phone.Wait("docicon | plan.docx"));
            Assert.Equal("file", phone.Chat().MessagesList[0].message_type);
            phone.Step("tap fileSecond");
            Assert.Contains("snackbar: Selected file format not supported.", phone.Step("pick " + Session.TempFile("notes.txt", 10)));
            phone.Step("tap fileSecond");
            // 2097153 bytes is 2 × 1024 × 1024 + 1, one byte over the 2MB limit, so this pdf is
            // refused by size, not by kind.
            Assert.Contains("snackbar: Unable to attach file. Attachment size cannot exceed 2MB.", phone.Step("pick " + Session.TempFile("big.pdf", 2097153)));
            Assert.Single(phone.Chat().MessagesList);
        }

        [Fact]
        public void Buy_sell_form_checks_each_rule_then_sends_the_trade_idea()
        {
            var phone = Session.OpenChat("member_list", 1, "No record found.");
            phone.Step("tap llBuySell");
            // Rules are reported one at a time, in this order: start price, end price, start at
            // most 200, end at most 200, then message.
            Assert.Contains("snackbar: Start Price is required.", phone.Step("tap submit"));
            phone.Step("type start_price 250");
            Assert.Contains("snackbar: End Price is required.", phone.Step("tap submit"));
            phone.Step("type end_price 300");
            Assert.Contains("snackbar: Start price cannot be more than 200.", phone.Step("tap submit"));
            phone.Step("type start_price abc");
            // A start price that is not a number gets the same message as 250 does.
            Assert.Contains("snackbar: Start price cannot be more than 200.", phone.Step("tap submit"));
            phone.Step("type start_price 1.1");
            Assert.Contains("snackbar: End price cannot be more than 200.", phone.Step("tap submit"));
            phone.Step("type end_price 1.2");
            Assert.Contains("snackbar: Message is required.", phone.Step("tap submit"));
            phone.Step("tap upload_image");
            phone.Step("pick " + Session.TempFile("idea.png", 10));
            phone.Wait("upload_image Button 'idea.png'");
            // Cancel keeps the image; ok removes it and the button reads Upload Image again, so
            // the idea is sent with an empty image.
            Assert.Contains("dialog: Alert: Are you sure you want to delete image ? [ok: Yes] [cancel: No]", phone.Step("tap delete_image"));
            Assert.Contains("delete_image ImageView", phone.Step("cancel"));
            phone.Step("tap delete_image");
            Assert.Contains("upload_image Button 'Upload Image'", phone.Step("ok"));
            phone.Step("type message_buy_sell Breakout soon");
            phone.Step("select currency_pair EUR/USD");
            phone.Step("select buy_sell Sell");
            phone.Step("tap submit");
            Assert.Contains("[0] You | AN | ", phone.Wait("EUR/USD | Sell | 1.1 | 1.2 | Breakout soon"));
            Assert.Equal("", phone.Chat().MessagesList[0].buysell.image);
            phone.Step("tap llBuySell");
            phone.Step("type start_price 5");
            // Cancelling a started form returns to the chat with nothing sent.
            phone.Step("tap cancel");
            Assert.Contains("toolbar Toolbar 'cat'", phone.Screen());
            Assert.Single(phone.Chat().MessagesList);
        }

        [Fact]
        public void Attachment_is_downloaded_once_and_opened_in_a_viewer()
        {
            var phone = Session.OpenChat("member_list", 0, "Going down");
            using (var requests = new Requests())
            {
                // Row 3 is report.pdf: it is fetched from the uploads path and handed to a viewer
                // through the app's content provider with the pdf MIME type.
                phone.Step("tap recycler_view2 3");
                phone.Step("allow");
                Assert.StartsWith("== opened: VIEW content://quanodor.droid.provider/external/report.pdf application/pdf ==", phone.Wait("opened"));
                Assert.True(requests.Asked("https://www.chatservice.example:3000/uploads/report.pdf"));
            }
            phone.Step("back");
            phone.Step("tap recycler_view2 4");
            // Row 4's picture, chart.png, is opened as image/jpeg and is saved byte for byte the
            // same as the server's copy.
            Assert.StartsWith("== opened: VIEW content://quanodor.droid.provider/external/chart.png image/jpeg ==", phone.Wait("chart.png image/jpeg"));
            string file = Path.Combine(phone.DataDir, "sdcard", "chart.png");
            Assert.Equal(File.ReadAllBytes("../../../../stubs/chat-server/files/chart.png"), File.ReadAllBytes(file));
            Assert.DoesNotContain("ic_download", phone.Step("back"));
            // Row 2 names the same chart.png, so it opens the saved file; the overwritten text
            // survives, so there is no second download.
            File.WriteAllText(file, "kept");
            Assert.StartsWith("== opened: VIEW content://quanodor.droid.provider/external/chart.png", phone.Step("tap recycler_view2 2"));
            Assert.Equal("kept", File.ReadAllText(file));
        }

        [Fact]
        public void Attachment_needs_the_storage_permission()
        {
            var phone = Session.OpenChat("member_list", 0, "Going down");
            Assert.Contains("prompt: allow android.permission.WRITE_EXTERNAL_STORAGE", phone.Step("tap recycler_view2 3"));
            Assert.StartsWith("== MainActivity ==", phone.Step("deny"));
            // After deny, nothing is saved to the phone's sdcard folder.
            Assert.False(File.Exists(Path.Combine(phone.DataDir, "sdcard", "report.pdf")));
        }

        [Fact]
        public void Admin_changes_reach_the_open_chat()
        {
            var phone = Session.OpenChat("member_list", 0, "Going down");
            var chat = phone.Chat();
            // buysell_status 0 for user 11 turns the buy/sell button off, and private_status 0 for
            // partner 12 replaces the bottom bar with llChatDisable.
            Session.Admin("subscription", new { mentor_id = 1, user_id = 11, status = 1, private_status = 1, buysell_status = 0 });
            Assert.Contains("ivBuySell ImageView ba_button_off", phone.Wait("ba_button_off"));
            Session.Admin("subscription", new { mentor_id = 1, user_id = 12, status = 1, private_status = 0, buysell_status = 1 });
            Assert.DoesNotContain("llBottomView", phone.Wait("llChatDisable"));
            Session.Admin("group", new { mentor_id = 1, room_id = 5, status = 0 });
            // SpinUntil only returns false on time-out, so each awaited value is asserted again
            // after it.
            System.Threading.SpinWait.SpinUntil(() => MentorListViewModel.MembersRootObj.ChatRoomsList.Single(r => r.room_id == "5").status == "0", 5000);
            Assert.Equal("0", MentorListViewModel.MembersRootObj.ChatRoomsList.Single(r => r.room_id == "5").status);
            // Leaving mentor 2 drops that mentor from the list, leaving maria.
            Session.Admin("subscription", new { mentor_id = 2, user_id = 11, status = 0, private_status = 1, buysell_status = 1 });
            System.Threading.SpinWait.SpinUntil(() => MentorListViewModel.Items.Count == 1, 5000);
            Assert.Equal("maria", MentorListViewModel.Items.Single().username);
            // Leaving mentor 1, who is behind the open chat, signs the user out for good: the
            // socket closes and a restart still shows LoginView.
            Session.Admin("subscription", new { mentor_id = 1, user_id = 11, status = 0, private_status = 1, buysell_status = 1 });
            Assert.StartsWith("== LoginView ==", phone.Wait("== LoginView"));
            Assert.False(chat.IsScoketConnected);
            Assert.StartsWith("== LoginView ==", phone.Restart().Screen());
        }

        [Fact]
        public void Online_users_event_reports_the_open_chat_as_last_seen()
        {
            Session.OpenChat("member_list", 0, "Going down");
            // The online-users event carries exactly one entry: the user, with this chat's partner
            // and kind.
            var seen = (JObject)Session.Admin("last-seen")["data"].Single();
            Assert.Equal(("11", "12", "Contact"), ((string)seen["user_id"], (string)seen["id"], (string)seen["type"]));
        }

        [Fact]
        public void Leaving_the_activity_reconnects_while_pickers_and_the_form_keep_the_socket()
        {
            var phone = Session.OpenChat("member_list", 1, "No record found.");
            var chat = phone.Chat();
            var socket = chat.socket;
            phone.Step("home");
            // Logout from the drawer closes the socket, and coming back makes a new socket object
            // and connects it.
            Assert.StartsWith("== LoginView ==", phone.Step("tap navigation_view 1"));
            Assert.False(chat.IsScoketConnected);
            phone.Step("back");
            System.Threading.SpinWait.SpinUntil(() => chat.IsScoketConnected, 5000);
            Assert.NotSame(socket, chat.socket);
            socket = chat.socket;
            // Going to the file picker or the buy/sell form and cancelling keeps the same socket,
            // still connected.
            phone.Step("tap fileSecond");
            phone.Step("allow");
            phone.Step("cancel");
            phone.Step("tap llBuySell");
            phone.Step("tap cancel");
            Assert.Same(socket, phone.Chat().socket);
            Assert.True(chat.IsScoketConnected);
        }

        [Fact]
        public void Downloaded_file_command_shows_that_file()
        {
            var phone = Session.OpenChat("member_list", 0, "Going down");
            var chat = phone.Chat();
            chat.FilePath = "/sdcard/report.pdf";
            chat.FileName = "report.pdf";
            // After FilePath and FileName are set by hand, the command runs on the UI thread and
            // shows the file, with its name as the title.
            phone.Run(() => chat.ShowDownloadedFileCommand.Execute(null));
            string screen = phone.Screen();
            Assert.Contains("toolbar Toolbar 'report.pdf'", screen);
            Assert.Contains("'/sdcard/report.pdf'", screen);
        }
    }
}
