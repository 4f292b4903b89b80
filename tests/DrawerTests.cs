/*
 * Checks the drawer, the Help & Feedback page, the alert dialog service and the chat row templates
 * on the simulated phone. Drawer tests open room 0 as a given user and press home. The other tests
 * start a bare session and call Mvx services on the UI thread through Run. Carriage returns are
 * stripped so the expected screens can use plain newlines.
 */
using System.Linq;
using MvvmCross.Platform;
using QuanoDor.Droid.Fragments.Settings;
using QuanoDor.Droid.Views;
using QuanoDor.Droid;
using QuanoDor.Droid.TypeSelectors;
using QuanoDor.Helpers;
using QuanoDor.Interfaces;
using QuanoDor.Models;
using Xunit;

namespace QuanoDor.Tests
{
    /// <summary>The drawer, Help &amp; Feedback, the dialog service and the row templates.</summary>
    public class DrawerTests
    {
        static Device.Phone OpenDrawer(string user)
        {
            return Session.OpenChat("room_list", 0, "Note 55", user);
        }

        [Fact]
        public void Drawer_shows_the_initials_and_logout_signs_out_for_good()
        {
            var phone = OpenDrawer("ann");
            // ann has no picture, so the header shows the initials AL and no userimage.
            string screen = phone.Step("home").Replace("\r", "");
            Assert.Contains("drawer:\n  nav_host_fragment FrameLayout\n    navigation_view NavigationView\n      framelayout FrameLayout\n        name_user CustomTextView 'AL'\n", screen);
            Assert.Contains("      [0] Help & Feedback (checked)\n      [1] Logout\n", screen);
            Assert.DoesNotContain("userimage", screen);
            // Logout leads to LoginView, and back still reaches the drawer; but a restart starts
            // at LoginView, so the sign-out is kept.
            screen = phone.Step("tap navigation_view 1");
            Assert.StartsWith("== LoginView ==", screen);
            phone.Step("back");
            Assert.Contains("[0] Help & Feedback (checked)\n      [1] Logout\n", phone.Step("home").Replace("\r", ""));
            Assert.StartsWith("== LoginView ==", phone.Restart().Screen());
        }

        [Fact]
        public void Drawer_shows_the_picture_of_a_user_who_has_one()
        {
            var phone = OpenDrawer("bob");
            phone.Step("home");
            // bob has a picture, which replaces the initials.
            string screen = phone.Wait("userimage ImageView picture http://www.chatportal.example/images/bob.png");
            Assert.DoesNotContain("name_user", screen);
        }

        [Fact]
        public void First_drawer_item_shows_help_and_feedback_with_the_hamburger()
        {
            var phone = OpenDrawer("ann");
            phone.Step("back");
            // The fragment already shown is kept so that picking the first item can be seen to
            // replace it with a new instance. After that the drawer is closed and ic_menu is the
            // navigation icon.
            var shown = Help(phone);
            phone.Step("home");
            phone.Step("tap navigation_view 0");
            Assert.True(System.Threading.SpinWait.SpinUntil(() => Help(phone) != shown, 5000));
            string screen = phone.Screen().Replace("\r", "");
            Assert.DoesNotContain("drawer:", screen);
            Assert.Contains("nav ic_menu\nnavigation_help FrameLayout\n  'Help & Feedback'\ncontent_frame FrameLayout\n", screen);
        }

        static HelpFeedbackFragment Help(Device.Phone phone)
        {
            // Single fails unless MainActivity holds exactly one HelpFeedbackFragment.
            return ((MainActivity)phone.TopActivity).SupportFragmentManager.Fragments.OfType<HelpFeedbackFragment>().Single();
        }

        [Fact]
        public void Dialog_service_shows_a_plain_alert_or_one_whose_buttons_close_it()
        {
            var phone = Session.Start();
            phone.Run(() => Mvx.Resolve<IAlertDialogue>().Show("Note", "Saved."));
            Assert.Contains("dialog: Note: Saved.\n", phone.Screen().Replace("\r", ""));
            // A plain alert has no buttons, so ok is refused and only back dismisses it, while
            // either button of the two-button alert closes it.
            Assert.StartsWith("error: no dialog with buttons is shown", phone.Do("ok"));
            Assert.DoesNotContain("dialog:", phone.Step("back"));
            phone = phone.Restart();
            foreach (var answer in new[] { "ok", "cancel" })
            {
                phone.Run(() => Mvx.Resolve<IAlertDialogue>().Show("Leave", "Sure?", "Yes", "No"));
                Assert.Contains("dialog: Leave: Sure? [ok: Yes] [cancel: No]", phone.Screen());
                Assert.DoesNotContain("dialog:", phone.Step(answer));
            }
        }

        [Fact]
        public void Row_templates_follow_the_kind_and_the_sender()
        {
            var phone = Session.Start();
            // With user 11 stored as the profile, sent_by 11 and sent_by 12 get different layouts
            // for each kind, and a null kind falls to the messagetype layouts.
            phone.Run(() => Mvx.Resolve<ISharedPref>().PutString(Constants.UserProfileKey, "{\"user_id\":\"11\"}"));
            var selector = new TypeTemplateSelector();
            // Layout runs both selector steps: view type, then layout id.
            int Layout(string kind, string sender) => selector.GetItemLayoutId(selector.GetItemViewType(new Messages { message_type = kind, sent_by = sender }));
            phone.Run(() =>
            {
                Assert.Equal(Resource.Layout.buy_sale_reciever, Layout("buysell", "11"));
                Assert.Equal(Resource.Layout.buy_sale_sender, Layout("buysell", "12"));
                Assert.Equal(Resource.Layout.image_reciver, Layout("image", "11"));
                Assert.Equal(Resource.Layout.image_sender, Layout("image", "12"));
                Assert.Equal(Resource.Layout.text_messagent, Layout("file", "11"));
                Assert.Equal(Resource.Layout.text_messagerecive, Layout("file", "12"));
                Assert.Equal(Resource.Layout.messagetypesent, Layout(null, "11"));
                Assert.Equal(Resource.Layout.messagetyperec, Layout(null, "12"));
            });
            var time = new MessageTypeSelector();
            // MessageTypeSelector, called outside Run, gives time_layout here.
            Assert.Equal(Resource.Layout.time_layout, time.GetItemLayoutId(time.GetItemViewType(new Messages { message_type = "image", sent_by = "11" })));
        }
    }
}
