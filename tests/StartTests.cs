/*
 * Drives a simulated phone from first launch through sign-in and upgrade prompts, then through the
 * mentor screens into chat rooms, asserting on the text that Step, Wait and Screen return.
 * Session.SignIn sets up a signed-in phone, and Session.Admin changes server-side settings such as
 * the advertised version. Restart relaunches the app so that stored state is read anew. The last
 * test routes HttpClient through a local listener so requests hang and then fail, and it restores
 * the proxy afterward.
 */
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace QuanoDor.Tests
{
    /// <summary>From the start to a chat room.</summary>
    public class StartTests
    {
        [Fact]
        public void First_start_asks_to_sign_in_and_a_stored_login_goes_to_the_mentors()
        {
            var phone = Session.Start();
            Assert.StartsWith("== LoginView ==", phone.Screen());
            // After one sign-in the login is stored, so the restart below opens directly on the
            // mentor list.
            Session.SignIn(phone: phone);
            phone = phone.Restart();
            Assert.StartsWith("== MentorListView ==", phone.Wait("[1] omar"));
        }

        [Fact]
        public void Sign_in_checks_the_name_then_the_password_then_the_server()
        {
            var phone = Session.Start();
            // The checks run in order: a blank name is reported before a blank password.
            Assert.Contains("snackbar: Username cannot be blank.", phone.Step("tap login"));
            phone.Step("type username ann");
            Assert.Contains("snackbar: Password cannot be blank.", phone.Step("tap login"));
            phone.Step("type password wrong");
            // Only a filled form reaches the server, and the server's rejection shows as a
            // snackbar.
            phone.Step("tap login");
            phone.Wait("snackbar: Invalid username or password.");
            phone.Step("type password secret");
            string screen;
            // The Requests scope lets the test ask whether the login URL was called while the
            // scope was open.
            using (var requests = new Requests())
            {
                phone.Step("tap login");
                screen = phone.Wait("[0] maria");
                Assert.True(requests.Asked("https://www.chatserver.example/api/login"));
            }
            Assert.StartsWith("== MentorListView ==", screen);
            // Once the list appears, no loading indicator may remain.
            Assert.DoesNotContain("progress:", screen);
        }

        [Fact]
        public void Optional_upgrade_is_offered_once_per_version()
        {
            var phone = Session.SignIn();
            // Version 1.1 is offered as optional.
            Session.Admin("version", new { android_version = "1.1", is_mandetory = "N" });
            phone = phone.Restart();
            Assert.Contains("[ok: OK] [cancel: Cancel]", phone.Wait("New BrasaVel application upgrade available."));
            phone.Step("cancel");
            phone.Wait("[1] omar");
            phone = phone.Restart();
            // After Cancel, a restart does not offer the same version again.
            Assert.DoesNotContain("upgrade", phone.Wait("[1] omar"));
            phone.Step("tap mentor_list 0");
            phone.Wait("Traders");
            phone.Step("tap member_list 0");
            phone.Subscribed().Step("home");
            // Navigation item 1 leads back to sign-in, and signing in again reaches the list with
            // no loader left over.
            phone.Step("tap navigation_view 1");
            string screen = Session.SignIn(phone: phone).Wait("[1] omar");
            Assert.StartsWith("== MentorListView ==", screen);
            Assert.DoesNotContain("progress:", screen);
            // A different version counts as new, so the prompt returns.
            Session.Admin("version", new { android_version = "1.0.1", is_mandetory = "N" });
            phone = phone.Restart();
            phone.Wait("upgrade available");
            // OK opens the store page.
            Assert.StartsWith("== opened: VIEW https://play.google.com/store/apps/details?id=com.brasavel ==", phone.Step("ok"));
            phone.Step("back");
            // Leaving the store page shows no app screen, so the app has finished.
            Assert.StartsWith("== (no app screen) ==", phone.Screen());
        }

        [Fact]
        public void Mandatory_upgrade_closes_the_screen_on_either_answer()
        {
            var phone = Session.SignIn();
            Session.Admin("version", new { android_version = "1.1", is_mandetory = "Y" });
            phone = phone.Restart();
            phone.Wait("is depricated");
            // With a mandatory upgrade, Cancel closes the app instead of continuing.
            Assert.StartsWith("== (no app screen) ==", phone.Step("cancel"));
            phone = phone.Restart();
            phone.Wait("is depricated");
            Assert.StartsWith("== opened: VIEW https://play.google.com/store", phone.Step("ok"));
        }

        [Fact]
        public void A_mentor_shows_members_and_rooms_and_each_opens_its_chat_room()
        {
            var phone = Session.SignIn();
            string screen = phone.Step("tap mentor_list 0");
            // Each member and room row shows its name and a count of 0.
            Assert.Contains("[0] bob | 0", screen);
            Assert.Contains("[1] News | 0", screen);
            Assert.Contains("toolbar Toolbar 'bob'", phone.Step("tap member_list 0"));
            phone.Subscribed();
            // A member chat is a Contact room for id 12 under mentor 1, with an id array holding
            // 12 and 13.
            Assert.Equal(("12", "Contact", "1", "[\"12\",\"13\"]"), (phone.Chat().SelectedId, phone.Chat().Type, phone.Chat().MentorId, phone.Chat().getJsonArray.ToString(Newtonsoft.Json.Formatting.None)));
            phone.Step("back");
            phone.Step("back");
            Assert.Contains("toolbar Toolbar 'News'", phone.Step("tap room_list 1"));
            // Room row 1 opens a Group chat with id 6.
            Assert.Equal(("6", "Group"), (phone.Subscribed().Chat().SelectedId, phone.Chat().Type));
        }

        [Fact]
        public void Web_calls_show_loading_and_offer_to_try_again()
        {
            var phone = Session.Start();
            phone.Step("type username ann");
            phone.Step("type password secret");
            phone.Step("network off");
            // With the network off, tapping login raises a retry dialog instead of sending the
            // request.
            Assert.Contains("dialog: Alert!: No internet connection. [ok: Try Again] [cancel: Cancel]", phone.Step("tap login"));
            phone.Step("network on");
            var proxy = HttpClient.DefaultProxy;
            // Port 0 lets the system pick a free port, which the proxy address below reads back.
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            // Every connection is closed once the loader was seen, a chat room's socket left polling by an earlier test's phone included.
            var seen = new TaskCompletionSource();
            // Each accepted connection is held open until seen completes. Stop makes
            // AcceptTcpClient throw SocketException, which ends the loop.
            Task.Run(() => { try { for (;;) { var client = silent.AcceptTcpClient(); seen.Task.ContinueWith(_ => client.Close()); } } catch (SocketException) { } });
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port);
            try
            {
                // Try Again resends the request, and the loader shows while the connection hangs.
                Assert.Contains("progress: Loading...", phone.Step("ok"));
                // Completing seen closes the held connections, so the request fails and the error
                // dialog appears.
                seen.SetResult();
                Assert.Contains("dialog: Alert!: Something went wrong. [ok: Try Again] [cancel: Cancel]", phone.Wait("Something went wrong."));
            }
            finally
            {
                silent.Stop();
                // Restoring the proxy in finally keeps later tests from reaching the silent
                // listener.
                HttpClient.DefaultProxy = proxy;
            }
            phone.Step("ok");
            // With the proxy restored, Try Again succeeds and the mentor list loads.
            Assert.StartsWith("== MentorListView ==", phone.Wait("[0] maria"));
        }
    }
}
