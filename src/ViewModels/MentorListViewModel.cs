using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using Newtonsoft.Json.Linq;
using QuanoDor.Helpers;
using QuanoDor.Interfaces;
using QuanoDor.Models;
using QuanoDor.WebServices;

namespace QuanoDor.ViewModels
{
    /// <summary>
    /// The user's mentors, and the members and chat rooms of the mentor picked. The lists are
    /// static because the chat room reads and changes them while this screen is covered.
    /// </summary>
    public class MentorListViewModel : MvxViewModel, IResponseListener, ILoginReponse
    {
        const string MentorListService = "MentorListService";
        const string MemberChatRoomService = "MemberChatRoomService";
        readonly IMvxNavigationService _navigationService;
        string _mentorId;

        public static ObservableCollection<Mentors> Items { get; set; }
        public static MembersRootObj MembersRootObj { get; set; }
        public static Dictionary<string, MemberMapping> memberMappingList { get; set; }

        public MvxCommand<Mentors> MentorClickCommand { get; }
        public MvxCommand<Members> MemberClickCommand { get; }
        public MvxCommand<Members> RoomClickCommand { get; }

        public MentorListViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;
            MentorClickCommand = new MvxCommand<Mentors>(MentorClicked);
            MemberClickCommand = new MvxCommand<Members>(member => OpenChat(member.id, "Contact", member.username));
            RoomClickCommand = new MvxCommand<Members>(room => OpenChat(room.room_id, "Group", room.room_name));
        }

        /// <summary>
        /// On a start with a stored login the user is signed in again first; LoginHelper then
        /// calls callMentorList.
        /// </summary>
        public override void Start()
        {
            if (App.isNeedToCallWs)
            {
                new LoginHelper(_navigationService, this).RequestLoginService();
            }
            else
            {
                callMentorList();
            }
        }

        /// <summary>
        /// Shows no loader of its own: the one of the sign-in before it, if any, is closed when the
        /// list arrives.
        /// </summary>
        public void callMentorList()
        {
            CallWebService objWebService = new CallWebService();
            objWebService.SetResponseLisener(this);
            objWebService.wsCallGet(RequestParameter.GetMentorList(), MentorListService, false, true);
        }

        void MentorClicked(Mentors mentor)
        {
            _mentorId = mentor.admin_id;
            CallWebService objWebService = new CallWebService();
            objWebService.SetResponseLisener(this);
            objWebService.wsCallGet(RequestParameter.GetMemberChatRoomList(mentor.admin_id), MemberChatRoomService, true, true);
        }

        async void OpenChat(string id, string type, string title)
        {
            var param = new Dictionary<string, string>
            {
                { "id", id },
                { "type", type },
                { "mentor_id", _mentorId },
                { "getJsonArray", new JArray(MembersRootObj.MembersList.Select(p => p.id)).ToString() },
                { "title", title }
            };
            await _navigationService.Navigate<ChatroomViewModel, Dictionary<string, string>>(param);
        }

        /// <summary>
        /// The ids of the listed mentors.
        /// </summary>
        public static JArray getItem()
        {
            return new JArray(Items.Select(p => p.admin_id));
        }

        public void OnSuccess(JObject jObj, string serviceName)
        {
            if ((int)jObj["code"] != 200)
                return;
            if (serviceName == MentorListService)
            {
                Items = jObj["data"].ToObject<ObservableCollection<Mentors>>();
                RaisePropertyChanged(() => Items);
            }
            else if (serviceName == MemberChatRoomService)
            {
                MembersRootObj = jObj["data"].ToObject<MembersRootObj>();
                memberMappingList = jObj["data"]["member_mapping"].ToObject<List<MemberMapping>>().ToDictionary(p => p.id);
                RaisePropertyChanged(() => MembersRootObj);
            }
        }
    }
}
