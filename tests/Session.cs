using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using Device;
using Newtonsoft.Json.Linq;
using QuanoDor.Droid.Fragments.Chatroom;
using QuanoDor.Droid.Views;
using QuanoDor.ViewModels;
using Quobject.SocketIoClientDotNet.Client;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuanoDor.Tests
{
    /// <summary>
    /// The app on a new device, with the chat server stand-in (reached through HTTP_PROXY, as
    /// stubs/chat-server/run.sh sets it) back at its seed data.
    /// </summary>
    public static class Session
    {
        static readonly HttpClient Http = new HttpClient();

        public static string NewDataDir()
        {
            return Path.Combine(Path.GetTempPath(), "quanodor-tests", Guid.NewGuid().ToString("N"));
        }

        public static Phone Start(string dataDir = null)
        {
            Admin("reset");
            return Phone.Start(typeof(App).Assembly, dataDir ?? NewDataDir());
        }

        /// <summary>Restarts the app on the same device, as a new process.</summary>
        public static Phone Restart(this Phone phone)
        {
            return Phone.Start(typeof(App).Assembly, phone.DataDir);
        }

        public static Phone SignIn(string user = "ann", Phone phone = null)
        {
            phone = phone ?? Start();
            phone.Step("type username " + user);
            phone.Step("type password secret");
            phone.Step("tap login");
            phone.Wait("[0]");
            return phone;
        }

        /// <summary>Signs in, picks maria and opens a row of her members or rooms, once subscribed.</summary>
        public static Phone OpenChat(string list, int row, string shown, string user = "ann")
        {
            var phone = SignIn(user);
            phone.Step("tap mentor_list 0");
            phone.Wait("Traders");
            phone.Step($"tap {list} {row}");
            phone.Wait(shown);
            return phone.Subscribed();
        }

        /// <summary>
        /// Waits until the chat room's screen has settled: Help &amp; Feedback shown beside it (a
        /// quarter of a second after MainActivity is made) and the room subscribed on its socket
        /// (the server then has its set-last-seen). So it misses nothing sent to it, and is not left
        /// while those are still under way.
        /// </summary>
        public static Phone Subscribed(this Phone phone)
        {
            phone.Wait("nav ic_menu");
            var user = (string)JObject.Parse(File.ReadAllText(Path.Combine(phone.DataDir, "shared_prefs.json")))["UserProfileData"];
            string userId = (string)JObject.Parse(user)["user_id"], chatId = phone.Chat().SelectedId;
            for (var end = DateTime.UtcNow.AddSeconds(15); !Admin("last-seen")["data"].Any(e => (string)e["user_id"] == userId && (string)e["id"] == chatId); Thread.Sleep(100))
                Assert.True(DateTime.UtcNow < end, "the chat room did not subscribe");
            return phone;
        }

        /// <summary>A command that must not fail nor crash the app; gives the screen after it.</summary>
        public static string Step(this Phone phone, string command)
        {
            string screen = phone.Do(command);
            Assert.False(screen.StartsWith("error:") || screen.Contains("crash:"), command + "\n" + screen);
            return screen;
        }

        public static string Wait(this Phone phone, string text)
        {
            return phone.Step("wait " + text);
        }

        public static ChatroomViewModel Chat(this Phone phone)
        {
            return ((MainActivity)phone.TopActivity).SupportFragmentManager.Fragments.OfType<ChatroomViewFragment>().Single().ViewModel;
        }

        public static JToken Admin(string call, object body = null)
        {
            var url = "http://admin.example/admin/" + call;
            var response = body == null && call == "last-seen" ? Http.GetAsync(url).Result
                : Http.PostAsync(url, new StringContent(JObject.FromObject(body ?? new { }).ToString(), Encoding.UTF8, "application/json")).Result;
            return JToken.Parse(response.Content.ReadAsStringAsync().Result);
        }

        public static string TempFile(string name, int size)
        {
            string path = Path.Combine(NewDataDir(), name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, Enumerable.Repeat((byte)'x', size).ToArray());
            return path;
        }
    }

    /// <summary>
    /// While it lives, the app's web requests go to the chat server stand-in through it: each address
    /// asked for is kept, its scheme included.
    /// </summary>
    public sealed class Requests : IWebProxy, IDisposable
    {
        readonly IWebProxy _proxy = HttpClient.DefaultProxy, _webProxy = WebRequest.DefaultWebProxy;
        readonly List<Uri> _asked = new List<Uri>();

        public Requests()
        {
            HttpClient.DefaultProxy = WebRequest.DefaultWebProxy = this;
        }

        public ICredentials Credentials { get; set; }

        public bool Asked(string address)
        {
            lock (_asked)
                return _asked.Contains(new Uri(address));
        }

        public Uri GetProxy(Uri destination)
        {
            lock (_asked)
                _asked.Add(destination);
            return _proxy.GetProxy(destination);
        }

        public bool IsBypassed(Uri host)
        {
            return false;
        }

        public void Dispose()
        {
            HttpClient.DefaultProxy = _proxy;
            WebRequest.DefaultWebProxy = _webProxy;
        }
    }

    /// <summary>Another user's client on the chat server, on a connection of its own: what it is sent, and what it sends.</summary>
    public sealed class OtherSide : IDisposable
    {
        readonly Socket _socket = IO.Socket("http://chat.example:3000", new IO.Options { ForceNew = true });
        readonly List<JObject> _received = new List<JObject>();

        public OtherSide(string userId, string mentorId)
        {
            var subscribed = new ManualResetEventSlim();
            _socket.On("online-users-mobile", () => subscribed.Set());
            _socket.On("new-message", data =>
            {
                lock (_received)
                    _received.Add((JObject)data);
            });
            _socket.On(Socket.EVENT_CONNECT, () => _socket.Emit("subscribe-rooms",
                new JObject { { "mentor", mentorId }, { "user_id", userId }, { "contacts", new JArray() }, { "mentors", new JArray(mentorId) } }));
            Assert.True(subscribed.Wait(15000), "the other side could not subscribe");
        }

        public int Count
        {
            get
            {
                lock (_received)
                    return _received.Count;
            }
        }

        public void Send(string id, string type, string text)
        {
            _socket.Emit("send-message", new JObject { { "id", id }, { "type", type }, { "message", text }, { "text", text },
                { "timestamp", "2026-12-02T10:00:00.123Z" } });
        }

        /// <summary>Waits up to 15 s for a message that matches.</summary>
        public JObject Received(Func<JObject, bool> match)
        {
            for (var end = DateTime.UtcNow.AddSeconds(15); DateTime.UtcNow < end; Thread.Sleep(50))
                lock (_received)
                    if (_received.FirstOrDefault(match) is JObject found)
                        return found;
            return null;
        }

        public void Dispose()
        {
            _socket.Disconnect();
        }
    }
}
