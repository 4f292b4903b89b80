using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Acr.UserDialogs;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Quobject.EngineIoClientDotNet.ComponentEmitter;
using Quobject.SocketIoClientDotNet.Client;
using QuanoDor.Helpers;
using QuanoDor.Interfaces;
using QuanoDor.Models;
using QuanoDor.WebServices;

namespace QuanoDor.ViewModels
{
    public class ChatroomViewModel : MvxViewModel<Dictionary<string, string>>, IResponseListener
    {
        public Socket socket;
        const long MaxFileUploadSizeInBytes = 2097152;
        private const string SocketGetMessageService = "SocketGetMessageService";
        public int skip = 0, buySellSkip = 0,allandbuysellskip=0;
        public bool isLoading = false, isLoadedAllMessages, isNeedToCallSocketService = false, isNeedToCallBuysellWebServices = false;
        private readonly IMvxNavigationService _navigationService;


        public SocketCallbackInterface socketCallbackInterface { get; set; }

        public MvxCommand BuySellClickCommand { get; set; }
        public MvxCommand SendClickCommand { get; set; }
        public MvxCommand BuySellSendMessageCommand { get; set; }
        public MvxCommand AllBuySellSelectionCommand { get; set; }
        public MvxCommand ShowDownloadedFileCommand { get; set; }
        public MvxCommand LoadEarlierMessageCommand { get; set; }
        public MvxCommand SocketConnectionCommand { get; set; }
        private bool _isNeedToConnectSocket;
        private bool _isNeedToDisconnect;
        private bool _isSocketConnected;
        public bool IsNeedToConnectSocket
        {
            get => _isNeedToConnectSocket;

            set
            {
                _isNeedToConnectSocket = value;
                RaisePropertyChanged(() => IsNeedToConnectSocket);
            }
        }
        public bool IsNeedToDisconnect
        {
            get => _isNeedToDisconnect;

            set
            {
                _isNeedToDisconnect = value;
                RaisePropertyChanged(() => IsNeedToDisconnect);
            }
        }
        public bool IsScoketConnected
        {
            get => _isSocketConnected;

            set
            {
                _isSocketConnected = value;
                RaisePropertyChanged(() => IsScoketConnected);
            }
        }
        private bool _isNeedToCallGetMessage;
        public bool IsNeedToCallGetMessage
        {
            get => _isNeedToCallGetMessage;

            set
            {
                _isNeedToCallGetMessage = value;
                RaisePropertyChanged(() => IsNeedToCallGetMessage);
            }
        }


        public ObservableCollection<Mentors> Items { get; set; }
        public MvxCommand GoBackCommand { get; set; }
        public MvxCommand UploadImage { get; set; }
        public MvxCommand UploadFile { get; set; }

        public MvxObservableCollection<Messages> MessagesList { get; set; }
        public MvxObservableCollection<Messages> MessagesBuySellList { get; set; }


        public string SelectedId { get; set; }
        public string MyId { get; set; }
        public string MentorId { get; set; }
        public string Type { get; set; }
        public string PageTitle { get; set; }
        public JArray getJsonArray { get; set; }
        public string MessageToSent { get; set; }
        public string MessageType { get; set; }
        public string FilePath { get; set; }
        public string FileName { get; set; }

        private string _selectedItem;


        public ChatroomViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;
            InitializeCommands(); 
        }

        public string SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                RaisePropertyChanged(() => SelectedItem);
            }
        }

        const string UploadImageService = "UploadImageService";
        const string UploadFileService = "UploadFileService";
        void InitializeCommands()
        {
            MessagesList = new MvxObservableCollection<Messages>();
            MessagesBuySellList = new MvxObservableCollection<Messages>();
            BuySellClickCommand = new MvxCommand(BuySellClicked);
            GoBackCommand = new MvxCommand(GoBack);
            UploadImage = new MvxCommand(UploadImageMethod);
            SendClickCommand = new MvxCommand(SendClicked);
            BuySellSendMessageCommand = new MvxCommand(BuySellMessageSend);
            AllBuySellSelectionCommand = new MvxCommand(AllBuySellSelected);
            ShowDownloadedFileCommand = new MvxCommand(ShowDownloadedFile);
            UploadFile = new MvxCommand(UploadFileMethod);
            LoadEarlierMessageCommand = new MvxCommand(LoadEarilerMessages);
            SocketConnectionCommand = new MvxCommand(SocketConnect);
        }

        private async void UploadFileMethod()
        {
            Console.WriteLine("Upload File Method ", "Upload Called");

            try
            {
                FileData file = await CrossFilePicker.Current.PickFile();
                if (file != null && file.DataArray.Length > MaxFileUploadSizeInBytes)
                {
                    Mvx.Resolve<ISnackbar>().Show("Unable to attach file. Attachment size cannot exceed 2MB.");
                    return;
                }
                IsNeedToDisconnect = true;
                if (file != null)
                {
                    string name = file.FileName.Split('.').Last();
                    if (name.Equals("xls", StringComparison.OrdinalIgnoreCase) || name.Equals("xlsx", StringComparison.OrdinalIgnoreCase)
                        || name.Equals("doc", StringComparison.OrdinalIgnoreCase) || name.Equals("pdf", StringComparison.OrdinalIgnoreCase) || name.Equals("docx", StringComparison.OrdinalIgnoreCase)
                        || name.Equals("jpg", StringComparison.OrdinalIgnoreCase) || name.Equals("jpeg", StringComparison.OrdinalIgnoreCase) || name.Equals("png", StringComparison.OrdinalIgnoreCase))
                    {

                        MessageToSent = file.FileName;

                        CallWebService callWebService = new CallWebService();
                        callWebService.SetResponseLisener(this);
                        callWebService.WsCallPostSocket(RequestParameter.SocektUploadFile(new MemoryStream(file.DataArray), file.FileName, false), "/user/file-upload", UploadFileService, true, true);
                    }
                    else
                    {
                        Mvx.Resolve<ISnackbar>().Show("Selected file format not supported.");
                    }
                }

            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
        async void ShowDownloadedFile()
        {
            if (!string.IsNullOrWhiteSpace(FilePath))
            {
                Dictionary<string, string> param = new Dictionary<string, string>{
                    {"filePath",FilePath },
                    {"fileName",FileName }
                };

                await _navigationService.Navigate<DownloadedFileViewModel, Dictionary<string, string>>(param);
            }
        }

        public override void Prepare(Dictionary<string, string> parameter)
        {
            JObject myDataJsonObject = JObject.Parse(Mvx.Resolve<ISharedPref>().GetString("UserProfileData"));
            MyId = (string)myDataJsonObject["user_id"];
            SelectedId = parameter["id"];
            Type = parameter["type"];
            MentorId = parameter["mentor_id"];
            getJsonArray = JArray.Parse(parameter["getJsonArray"]);
            PageTitle = parameter["title"];
        }

        public override void Start()
        {


        }
        public void SocketConnect()
        {
            socket = IO.Socket("http://chat.example:3000");
            socket.On(Socket.EVENT_CONNECT, () =>
            {
                IsNeedToCallGetMessage = true;
                if (!IsScoketConnected)
                {
                    IsScoketConnected = true;
                    isNeedToCallSocketService = true;
                    InvokeOnMainThread(() =>
                    {
                        var data = new JObject();
                        data.Add("mentor", MentorId);
                        JObject myDataJsonObject = JObject.Parse(Mvx.Resolve<ISharedPref>().GetString("UserProfileData"));
                        data.Add("user_id", (string)myDataJsonObject["user_id"]);
                        data.Add("contacts", getJsonArray);
                        data.Add("mentors", MentorListViewModel.getItem());
                        socket.Emit("subscribe-rooms", data);
                    });

                }
            });
            socket.On(Socket.EVENT_DISCONNECT, () =>
            {
                IsScoketConnected = false;
            });
            socket.On(Socket.EVENT_CONNECT_ERROR, () =>
            {
                IsScoketConnected = false;
            });
            socket.On(Socket.EVENT_CONNECT_TIMEOUT, () =>
            {
                IsScoketConnected = false;
            });

            socket.On("online-users-mobile", (data) =>
            {
                InvokeOnMainThread(() =>
                {
                    var lastSeenData = new JObject();
                    lastSeenData.Add("id", SelectedId);
                    lastSeenData.Add("type", Type);
                    socket.Emit("set-last-seen", lastSeenData);
                });

            });

            socket.On("new-message", (data) =>
            {
                InvokeOnMainThread(() =>
                {
                    buySellObj = new Buysell();
                    Messages newMessage = JsonConvert.DeserializeObject<Messages>(data.ToString());
                    if (newMessage.type.Equals(Type))
                    {
                        if (newMessage.sent_by.Equals(SelectedId) || newMessage.sent_by.Equals(MyId) || newMessage.id.Equals(SelectedId))
                        {
                            Console.WriteLine("Checkdata", 1111);
                            newMessage.formatedDate = Utility.getFormatedDate(newMessage.timestamp);


                            if (MentorListViewModel.memberMappingList.ContainsKey(newMessage.sent_by))
                            {
                                string userName = MentorListViewModel.memberMappingList[newMessage.sent_by].username;
                                newMessage.initials = Utility.getInitials(userName);
                                if (MyId.Equals(newMessage.sent_by))
                                {
                                    newMessage.userName = "You";
                                }
                                else
                                {
                                    newMessage.userName = userName;
                                }

                                newMessage.userImage = MentorListViewModel.memberMappingList[newMessage.sent_by].image;
                            }
                            else
                            {
                                newMessage.userName = "";
                                newMessage.initials = "";
                            }

                            if (newMessage.message_type != null && newMessage.message_type.Equals("buysell"))
                            {
                                newMessage.buysell.min_image = Utility.getMinImageName(newMessage.buysell.image);
                                MessagesBuySellList.Add(newMessage);
                            }


                            MessagesList.Add(newMessage);
                            if (socketCallbackInterface != null)
                            {
                                
                                if (newMessage.userName.Equals("You"))
                                {
                                    socketCallbackInterface.onReloadData(false, false);

                                }
                                else
                                {
                                    socketCallbackInterface.onReloadData(false, true);


                                }
                            }

                        }
                        else
                        {
                            checkForMentorListForUnreadCount(newMessage);
                        }
                    }
                    else
                    {
                        checkForMentorListForUnreadCount(newMessage);
                    }

                });
            });



            socket.On("user-subscription-changed-server", (data) =>
            {
                InvokeOnMainThread(() =>
                {
                    JArray subScribeDetails = JArray.Parse(data.ToString());
                    for (int i = 0; i < subScribeDetails.Count; i++)
                    {
                        JObject jsonSub = (JObject)subScribeDetails[i];
                        int mentorId = (int)jsonSub["mentor_id"];
                        int userId = (int)jsonSub["user_id"];
                        int user_status = (int)jsonSub["status"];
                        int pvt_status = (int)jsonSub["private_status"];
                        int buySell_status = (int)jsonSub["buysell_status"];
                        if (MentorId.Equals(mentorId.ToString()))
                        {
                            if (MyId.Equals(userId.ToString()))
                            {
                                MentorListViewModel.MembersRootObj.chat_status = user_status;
                                MentorListViewModel.MembersRootObj.private_status = pvt_status;
                                MentorListViewModel.MembersRootObj.buysell_status = buySell_status;

                                if (user_status == 0)
                                {
                                    if (socket != null)
                                    {
                                        socket.Disconnect();
                                    }

                                    ISharedPref sharedPref = Mvx.Resolve<ISharedPref>();

                                    if (sharedPref.IsContains("IsLoginKey"))
                                    {
                                        sharedPref.PutBool("IsLoginKey", false);
                                    }

                                    GoToLogin();



                                }
                                else
                                {
                                    if (socketCallbackInterface != null)
                                    {
                                        socketCallbackInterface.onReloadData(false, true);
                                    }
                                }
                            }
                            else
                            {
                                Members member = MentorListViewModel.MembersRootObj.MembersList.FirstOrDefault(p => p.id == userId.ToString());
                                if (member != null)
                                {
                                    member.status = user_status.ToString();
                                    member.buysell_status = buySell_status;
                                    member.private_status = pvt_status;
                                    if (socketCallbackInterface != null)
                                    {
                                        socketCallbackInterface.onReloadData(false, true);
                                    }
                                }

                            }

                        }
                        else
                        {
                            if (MyId.Equals(userId.ToString()))
                            {
                                Mentors mentor = MentorListViewModel.Items.FirstOrDefault(p => p.admin_id == mentorId.ToString());
                                if (mentor != null)
                                {
                                    mentor.status = user_status;

                                    if (user_status == 0)
                                    {
                                        MentorListViewModel.Items.Remove(mentor);

                                    }
                                }
                            }
                        }
                    }
                });
            });

            socket.On("group-status-changed-server", (data) =>
            {
                InvokeOnMainThread(() =>
                {
                    JObject groupDetails = JObject.Parse(data.ToString());
                    int mentorId = (int)groupDetails["mentor_id"];
                    int room_id = (int)groupDetails["room_id"];
                    int group_status = (int)groupDetails["status"];
                    if (MentorId.Equals(mentorId.ToString()))
                    {
                        Members room = MentorListViewModel.MembersRootObj.ChatRoomsList.FirstOrDefault(p => p.room_id == room_id.ToString());
                        if (room != null)
                        {
                            room.status = group_status.ToString();
                        }
                        if (socketCallbackInterface != null)
                        {
                            socketCallbackInterface.onReloadData(false, true);
                        }
                    }
                });
            });

        }

        private async void GoToLogin()
        {
            await _navigationService.Navigate<LoginViewModel>();
        }

         
        void checkForMentorListForUnreadCount(Messages newMessage)
        {
            if (newMessage.type.Equals("Contact"))
            {
                foreach (Members mem in MentorListViewModel.MembersRootObj.MembersList)
                {
                    if (newMessage.sent_by.Equals(mem.id))
                    {
                        mem.unreadCount += 1;
                        break;
                    }
                }
            }
            else
            {
                foreach (Members mem in MentorListViewModel.MembersRootObj.ChatRoomsList)
                {
                    if (newMessage.id.Equals(mem.room_id))
                    {
                        mem.unreadCount += 1;
                        break;
                    }
                }
            }
        }


        void makeUnreadCountZero()
        {
            if (Type.Equals("Contact"))
            {
                foreach (Members mem in MentorListViewModel.MembersRootObj.MembersList)
                {
                    if (SelectedId.Equals(mem.id))
                    {
                        mem.unreadCount = 0;
                        break;
                    }
                }
            }
            else
            {
                foreach (Members mem in MentorListViewModel.MembersRootObj.ChatRoomsList)
                {
                    if (SelectedId.Equals(mem.room_id))
                    {
                        mem.unreadCount = 0;
                        break;
                    }
                }
            }
        }


        async void UploadImageMethod()
        {
            var imgResult = await Mvx.Resolve<IImgPicker>().GetImageStreamAsync();
            IsNeedToDisconnect = true;
            if (imgResult != null)
            {
                MessageToSent = imgResult.Item2;

                CallWebService callWebService = new CallWebService();
                callWebService.SetResponseLisener(this);
                callWebService.WsCallPostSocket(RequestParameter.SocektUploadFile(imgResult.Item1, imgResult.Item2, false), "/user/file-upload", UploadImageService, true, true);

            }


            Console.WriteLine("Upload Image Method ", "Image Called");
        }

        private void GoBack()
        {
            Close(this);
        }

        private async void BuySellClicked()
        {
            IsNeedToDisconnect = false;
            buySellObj = new Buysell();
            if (CrossConnectivity.Current.IsConnected)
            {
                await _navigationService.Navigate<BuySellViewModel>();
            }
            else
            {
                var retry = await Mvx.Resolve<IUserDialogs>()
                    .ConfirmAsync("No internet connection.", "Alert!", "Try Again");

                if (retry)
                    BuySellClicked();
            }

        }
        public static Buysell buySellObj { get; set; }

        public async void SendClicked()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var data = new JObject();
                data.Add("id", SelectedId);
                data.Add("type", Type);
                data.Add("message", MessageToSent);
                data.Add("text", MessageToSent);
                data.Add("timestamp", Utility.getCurrentTimestamp());
                socket.Emit("send-message", data);
            }
            else
            {
                var retry = await Mvx.Resolve<IUserDialogs>()
                    .ConfirmAsync("No internet connection.", "Alert!", "Try Again");

                if (retry)
                    SendClicked();
            }
        }

        private void BuySellMessageSend()
        {
            {
                var data = new JObject();
                data.Add("id", SelectedId);
                data.Add("type", Type);
                data.Add("message", buySellObj.currency_pair + " " + buySellObj.buy_sell + " " + buySellObj.start_price + " " + buySellObj.end_price + " " + buySellObj.message);
                data.Add("message_type", "buysell");
                data.Add("sent_by", MyId);
                data.Add("timestamp", Utility.getCurrentTimestamp());

                var buySellData = new JObject();
                buySellData.Add("currency_pair", buySellObj.currency_pair);
                buySellData.Add("buy_sell", buySellObj.buy_sell);
                buySellData.Add("start_price", buySellObj.start_price);
                buySellData.Add("end_price", buySellObj.end_price);
                buySellData.Add("message", buySellObj.message);
                
                if (buySellObj.image != null)
                {
                    buySellData.Add("image", "/" + buySellObj.image);
                }
                else
                {
                    buySellData.Add("image", "");
                }
                data.Add("buysell", buySellData);
                socket.Emit("send-message", data);
            }
        }

        void LoadEarilerMessages()
        {
            if (SelectedItem.Equals("All"))
            {
                skip = skip + 50;
            }
            else
            {
                buySellSkip = buySellSkip + 50;
            }
            Console.WriteLine("CHeck Value of skip" + skip);
            isLoading = true;
            RequestGetMessagesSocketService();
        }

        void AllBuySellSelected()
        {
            if (SelectedItem.Equals("All"))
            {
                if (MessagesList.Count == 0)
                {
                    RequestGetMessagesSocketService();
                }
                else
                {
                    if (socketCallbackInterface != null)
                    {
                        socketCallbackInterface.onReloadData(false, false);
                    }
                }
            }
            else
            {
                if (MessagesBuySellList.Count != 0 && isNeedToCallBuysellWebServices)
                {
                    if (socketCallbackInterface != null)
                    {
                        socketCallbackInterface.onReloadData(false, false);
                    }
                }
                else
                {
                    isNeedToCallBuysellWebServices = true;
                    RequestGetMessagesSocketService();
                }
            }
        }

        public async void OnSuccess(JObject jObj, string serviceName)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                if (serviceName.Equals(SocketGetMessageService))
                {
                    int status = (int)jObj["code"];
                    if (status == 200)
                    {
                        isLoading = false;
                        makeUnreadCountZero();
                        MvxObservableCollection<Messages> messages = JsonConvert.DeserializeObject<MvxObservableCollection<Messages>>(jObj["data"].ToString());
                        foreach (Messages message in messages)
                        {
                            message.formatedDate = Utility.getFormatedDate(message.timestamp);
                            if (MentorListViewModel.memberMappingList.ContainsKey(message.sent_by))
                            {
                                string userName = MentorListViewModel.memberMappingList[message.sent_by].username;
                                message.initials = Utility.getInitials(userName);
                                if (MyId.Equals(message.sent_by))
                                {
                                    message.userName = "You";
                                }
                                else
                                {
                                    message.userName = userName;
                                }

                                message.userImage = MentorListViewModel.memberMappingList[message.sent_by].image;

                            }
                            else
                            {
                                message.userName = "";
                                message.initials = "";
                            }

                        }

                        foreach (Messages message in messages)
                        {
                            if (message.message_type != null && message.message_type.Equals("buysell"))
                            {
                                message.buysell.min_image = Utility.getMinImageName(message.buysell.image);
                            }
                        }


                        if (SelectedItem.Equals("All"))
                        {
                            if (skip == 0)
                            {
                                MessagesList.Clear();
                                MessagesList.AddRange(messages);
                            }
                            else
                            {
                                for (int pos = messages.Count - 1; pos >= 0; pos--)
                                {
                                    Messages message = messages[pos];
                                    MessagesList.Insert(0, message);
                                }
                            }
                        }
                        else
                        {
                            if (buySellSkip == 0)
                            {
                                MessagesBuySellList.Clear();
                                MessagesBuySellList.AddRange(messages);
                            }
                            else
                            {
                                for (int pos = messages.Count - 1; pos >= 0; pos--)
                                {
                                    Messages message = messages[pos];
                                    MessagesBuySellList.Insert(0, message);
                                }
                            }
                        }


                        if (socketCallbackInterface != null)
                        {
                            socketCallbackInterface.onReloadData(true, false);
                        }

                    }
                    else if (status == 400)
                    {
                        isLoadedAllMessages = true;
                        if (socketCallbackInterface != null)
                        {
                            socketCallbackInterface.onReloadData(true, false);
                        }
                    }


                }
                else if (serviceName.Equals(UploadImageService, StringComparison.OrdinalIgnoreCase))
                {
                    int status = (int)jObj["code"];
                    if (status == 200)
                    {
                        string path = (string)jObj["uploadDir"];
                        var data = new JObject();
                        data.Add("id", SelectedId);
                        data.Add("type", Type);
                        data.Add("message", MessageToSent);
                        data.Add("message_type", "image");
                        data.Add("sent_by", MyId);
                        data.Add("timestamp", Utility.getCurrentTimestamp());
                        data.Add("file_url", "/" + path);
                        socket.Emit("send-message", data);
                    }
                    else if (status == 400)
                    {
                        isLoadedAllMessages = true;
                        if (socketCallbackInterface != null)
                        {
                            socketCallbackInterface.onReloadData(false, false);
                        }
                    }
                }
                else if (serviceName.Equals(UploadFileService, StringComparison.OrdinalIgnoreCase))
                {
                    if ((int)jObj["code"] == 200)
                    {
                        string path = (string)jObj["uploadDir"];
                        var data = new JObject();
                        data.Add("id", SelectedId);
                        data.Add("type", Type);
                        data.Add("message", MessageToSent);
                        data.Add("message_type", "file");
                        data.Add("sent_by", MyId);
                        data.Add("timestamp", Utility.getCurrentTimestamp());
                        data.Add("file_url", "/" + path);
                        socket.Emit("send-message", data);



                    }

                }


            }
            else
            {
                var retry = await Mvx.Resolve<IUserDialogs>()
                    .ConfirmAsync("No internet connection.", "Alert!", "Try Again");

                if (retry)
                    OnSuccess(jObj, serviceName);
            }
        }

        public void RequestGetMessagesSocketService()
        {
            if (SelectedItem.Equals("All"))
            {
                MessageType = "";
                allandbuysellskip = skip;
            }
            else
            {
                MessageType = "buysell";
                allandbuysellskip = buySellSkip;
            }

            CallWebService callWebService = new CallWebService();
            callWebService.SetResponseLisener(this);
            callWebService.WsCallPostSocket(RequestParameter.SocketGetMessages(SelectedId, Type, allandbuysellskip, MessageType), "/user/get-messages-v1", SocketGetMessageService, true, true);
        }
    }
}
