/*
 * Re-runs a login with the credentials kept in shared preferences and acts on the reply.
 * RequestLoginService reads the stored user name, password, user type and device id, posts them to
 * the login endpoint and passes this object as the response listener. OnSuccess handles only
 * replies tagged LoginServiceMessage. On code 200 it saves the login state and profile, then
 * compares the installed version with the server's Android version to force an upgrade, offer one,
 * or go on. Going on means opening the mentor list when LoginViewModel.IsFromLogin is set, and
 * otherwise calling the ILoginReponse callback.
 */
using System;
using System.Text;
using QuanoDor.Interfaces;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Navigation;
using QuanoDor.WebServices;
using Newtonsoft.Json.Linq;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;
using Android.App;
using Android.Content.PM;
using Acr.UserDialogs;
using QuanoDor.ViewModels;
using Android.Content;
using Android.Net;

namespace QuanoDor.Helpers
{
    /// <summary>
    /// UserName, Password and UserType hold what the last RequestLoginService call read, and
    /// OnSuccess writes UserType back from there, so RequestLoginService must run before a reply is
    /// handled.
    /// </summary>
    class LoginHelper : MvxViewModel, IResponseListener
    {
        readonly IMvxNavigationService _navigationService;
        /// <summary>
        /// This may be null. Every hand-over to it checks for null first, so without a listener a
        /// flow that does not start from the login screen stops once the login is saved.
        /// </summary>
        readonly ILoginReponse _responseListener;

        /// <summary>
        /// This tag is sent with the request and compared in OnSuccess, which ignores replies
        /// carrying any other tag.
        /// </summary>
        const string LoginServiceMessage = "LoginServiceMessage";
        public string DeviceId { get; set; }


        public string UserName = "";
        public string Password = "";
        public string UserType = "";

        public string VersionName = "";

        public LoginHelper(IMvxNavigationService navigationService, ILoginReponse responseListener = null)
        {
            this._navigationService = navigationService;
            this._responseListener = responseListener;
        }

        public void RequestLoginService()
        {
            // Credentials come only from shared preferences, so a login must already be stored
            // before this runs.
            var pref = Mvx.Resolve<ISharedPref>();
            UserName = pref.GetString(Constants.UserName);
            Password = pref.GetString(Constants.Password);
            UserType = pref.GetString(Constants.UserType);

            VersionName = pref.GetString(Constants.VersionName);

            CallWebService objWebService = new CallWebService();
            objWebService.SetResponseLisener(this);

            var requestObject = RequestParameter.GetLoginContent(UserName, Password, pref.GetString(Constants.DeviceId), UserType);
            objWebService.WsCallPost(requestObject, "/api/login", LoginServiceMessage, true, false);
        }

        /// <summary>
        /// This is async void so it can await dialogs and navigation. No caller can await it or
        /// catch its exceptions.
        /// </summary>
        public async void OnSuccess(JObject jObj, string serviceName)
        {
            if (serviceName == LoginServiceMessage)
            {
                // The code is read from the JSON body. Any value other than 200 falls through to
                // the snackbar branch at the end.
                if ((int)jObj["code"] == 200)
                {
                    ISharedPref pref = Mvx.Resolve<ISharedPref>();
                    // This writes back the user type read in RequestLoginService.
                    // Constants.UserType and UserTypeKey share the key "UserType", so it rewrites
                    // the same entry.
                    pref.PutString(Constants.UserType, UserType);
                    pref.PutBool(Constants.IsLoginKey,true);
                    // data.profile_details must be a JSON object, and its JSON text is stored
                    // under UserProfileData.
                    JObject profileData = (JObject)jObj["data"]["profile_details"];
                    pref.PutString(Constants.UserProfileKey, profileData.ToString());
                    string androidVersion = (string)jObj["android_version"];
                    string iosVersion = (string)jObj["ios_version"];
                    string isMandetory = (string)jObj["is_mandetory"];
                    // The installed app's version name, read from the package manager, is set
                    // against android_version. For example, an installed "1.9" with a server
                    // "1.10" takes the upgrade branch.
                    string applicationVersion = Application.Context.ApplicationContext.PackageManager.GetPackageInfo(Application.Context.ApplicationContext.PackageName, 0).VersionName;
                    // Versions are compared part by part, so "1.10" is above "1.9" and "1.0.1"
                    // above "1.0".
                    if (ToVersion(applicationVersion) < ToVersion(androidVersion))
                    {
                        // Only the exact text "Y" makes the upgrade mandatory. Whatever the
                        // answer, the top activity is finished, OK also opens the app's store
                        // page, and the login flow does not go on.
                        if (isMandetory.Equals("Y"))
                        {
                            App.isDialogOpen = true;
                            bool itemSelected = await Mvx.Resolve<IUserDialogs>().ConfirmAsync("The current BrasaVel application is depricated. Please upgrade it to latest version.", "Alert!", "OK", "");
                            // Every path here that finishes the activity first clears
                            // isNeedToCallWs and dismisses the shared static progress dialog,
                            // which may be null.
                            App.isNeedToCallWs = false;
                            if (CallWebService._progressDialogue != null)
                            {
                                CallWebService._progressDialogue.Dismiss();
                            }
                            if (itemSelected)
                            {
                                Activity activity = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
                                activity.Finish();
                                activity.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=com.brasavel")));
                            }
                            else
                                Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity.Finish();
                        }
                        else
                        {
                            // The optional prompt appears once per server version. The version is
                            // stored before asking, so after Cancel it is not offered again until
                            // androidVersion changes. A login from the login screen for a version
                            // already offered asks nothing and goes on as after Cancel.
                            string sharedPrefVersion = "";
                            Console.WriteLine("sharedPrefVersion:---" + sharedPrefVersion);
                            if (pref.IsContains(Constants.SharedPreferenceVersion))
                            {
                                sharedPrefVersion = pref.GetString(Constants.SharedPreferenceVersion);
                            }
                            if (sharedPrefVersion != androidVersion || LoginViewModel.IsFromLogin)
                            {
                                pref.PutString(Constants.SharedPreferenceVersion, androidVersion);
                                bool itemSelected = sharedPrefVersion != androidVersion && await Mvx.Resolve<IUserDialogs>().ConfirmAsync("New BrasaVel application upgrade available. Kindly upgrade it to latest version.", "Alert!", "OK", "Cancel");
                                Activity activity = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
                                // OK takes the same exit as the mandatory case: the activity
                                // finishes and the store page opens.
                                if (itemSelected)
                                {
                                    App.isNeedToCallWs = false;
                                    if (CallWebService._progressDialogue != null)
                                    {
                                        CallWebService._progressDialogue.Dismiss();
                                    }
                                    activity.Finish();
                                    activity.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=com.brasavel")));
                                }
                                else
                                {
                                    // Cancel, or no prompt because this version was already
                                    // offered, goes on exactly as when no upgrade exists.
                                    if (LoginViewModel.IsFromLogin)
                                    {
                                        activity.Finish();
                                        App.isNeedToCallWs = false;
                                        if (CallWebService._progressDialogue != null)
                                        {
                                            CallWebService._progressDialogue.Dismiss();
                                        }
                                        await _navigationService.Navigate<MentorListViewModel>();
                                    }
                                    else if (_responseListener != null)
                                    {
                                        _responseListener.callMentorList();
                                    }
                                }
                            }
                            else if (_responseListener != null)
                            {
                                // The version was already offered and the login did not start from
                                // the login screen, so there is no prompt and control goes
                                // straight to the caller's callback.
                                _responseListener.callMentorList();
                            }
                        }
                    }
                    else
                    {
                        // The installed version is current or newer. From the login screen this
                        // closes the activity and opens the mentor list; otherwise the caller goes
                        // on through its callback.
                        Activity activity = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
                        if (LoginViewModel.IsFromLogin)
                        {
                            // The current activity is finished before navigating, so it does not
                            // stay on the back stack under the mentor list.
                            activity.Finish();
                            App.isNeedToCallWs = false;
                            if (CallWebService._progressDialogue != null)
                            {
                                CallWebService._progressDialogue.Dismiss();
                            }
                            await _navigationService.Navigate<MentorListViewModel>();
                        }
                        else if (_responseListener != null)
                        {
                            _responseListener.callMentorList();
                        }
                    }

                }
                else
                {
                    // On a failed login no preference is written. The progress dialog is closed
                    // and the server's msg text is shown.
                    if (CallWebService._progressDialogue != null)
                    {
                        CallWebService._progressDialogue.Dismiss();

                    }
                    Mvx.Resolve<ISnackbar>().Show((string)jObj["msg"]);

                }
            }
        }

        /// <summary>
        /// A version name of dot-separated numbers; a lone number is taken as its ".0".
        /// </summary>
        static Version ToVersion(string name)
        {
            // For example, "2" becomes "2.0", since Version.Parse needs at least two parts. A part
            // that is not a number makes it throw.
            return Version.Parse(name.Contains(".") ? name : name + ".0");
        }

    }
}
