/*
 * Sends HTTP requests to the chat server and hands each parsed JSON reply to one
 * IResponseListener, tagged with the caller's serviceName. Every request method follows the same
 * path: check connectivity, optionally show the shared progress dialog, send, parse the body as a
 * JObject, then call OnSuccess. Any failure, including being offline, ends in a prompt asking
 * whether to try again, and a yes re-runs the same method with the same arguments. The methods are
 * async void, so callers cannot await them and learn of results only through the listener set
 * beforehand.
 */
using Acr.UserDialogs;
using MvvmCross.Platform;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace QuanoDor.WebServices
{
    public class CallWebService
    {
        #region Fields
        /// <summary>
        /// Static, so one dialog instance is shared by every CallWebService; it is resolved from
        /// the container only by the first constructor that finds it null.
        /// </summary>
        public static QuanoDor.Interfaces.IProgressDialogue _progressDialogue;
        /// <summary>
        /// Receives every successful reply and must be set through SetResponseLisener before a
        /// request completes, because the success path calls it directly. If it throws, the catch
        /// block treats that like a failed request.
        /// </summary>
        private IResponseListener _responseListener;
        #endregion

        #region Methods
        /// <summary>
        /// Replaces any earlier listener; all replies of every serviceName go to whichever listener
        /// is current when each reply arrives.
        /// </summary>
        public void SetResponseLisener(IResponseListener response)
        {
            this._responseListener = response;
        }
        #endregion

        #region Constructor
        public CallWebService()
        {
            // Resolving here means the container must already hold an IProgressDialogue when the
            // first instance is created.
            if (_progressDialogue == null)
            {
                _progressDialogue = Mvx.Resolve<QuanoDor.Interfaces.IProgressDialogue>();
            }
        }
        #endregion

        #region Jquery Services

        public async void WsCallPost(FormUrlEncodedContent content, string urlToAppend, string serviceName, bool shouldLoadingShow, bool isLoaderClose)
        {
            // The connectivity check happens before any dialog is shown, so the offline branch
            // never opens or closes the loader.
            var isConnected = CrossConnectivity.Current.IsConnected;
            if (isConnected)
            {
                
                if (shouldLoadingShow)
                {
                    _progressDialogue.Show();
                }

                try
                {
                    Uri uri = new Uri("https://www.chatserver.example" + urlToAppend);

                    using HttpClient client = new HttpClient();
                    client.DefaultRequestHeaders.Add("Accept", "application/json");
                    // Each call builds and disposes its own HttpClient, so these headers apply to
                    // this request only.
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("YOUR_AUTH_TOKEN");
                    using var response = await client.PostAsync(uri, content);
                    // Any non-2xx status, such as 404 or 500, takes the failure branch without
                    // reading the body.
                    if (response.IsSuccessStatusCode)
                    {
                        var responseContent = await response.Content.ReadAsStringAsync();
                        // JObject.Parse throws if the body is not a JSON object, for example a
                        // top-level array, which lands in the catch block and prompts a retry.
                        JObject mainObject = JObject.Parse(responseContent);
                        // Success closes the loader only when isLoaderClose is true; the failure
                        // paths below always close it.
                        if(isLoaderClose)
                            CloseLoadingIndicator();
                        // serviceName is passed back unchanged so one listener can tell which
                        // request this reply answers.
                        _responseListener.OnSuccess(mainObject, serviceName);
                    }
                    else
                    {
                        CloseLoadingIndicator();

                        // ConfirmAsync yields true for "Try Again"; the retry is a fresh call that
                        // is not awaited, so this invocation ends while the new one runs, and each
                        // further failure prompts again.
                        if (await Mvx.Resolve<IUserDialogs>().ConfirmAsync("Something went wrong.", "Alert!", "Try Again", "Cancel"))
                        {
                            WsCallPost(content, urlToAppend, serviceName, shouldLoadingShow, isLoaderClose);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Network errors, parse errors and exceptions thrown by the listener all lead
                    // to the same prompt.
                    CloseLoadingIndicator();
                    if (await Mvx.Resolve<IUserDialogs>().ConfirmAsync("Something went wrong.", "Alert!", "Try Again", "Cancel"))
                    {
                        WsCallPost(content, urlToAppend, serviceName, shouldLoadingShow, isLoaderClose);
                    }
                }
            }
            else
            {
                // Offline: no request is sent, and choosing Try Again re-checks connectivity on
                // the new call.
                if (await Mvx.Resolve<IUserDialogs>().ConfirmAsync("No internet connection.", "Alert!", "Try Again", "Cancel"))
                {
                    WsCallPost(content, urlToAppend, serviceName, shouldLoadingShow, isLoaderClose);
                }
            }
        }

        /// <summary>
        /// Same flow as the form-encoded overload, for a JSON or other StringContent body such as
        /// those built by RequestParameter.
        /// </summary>
        public async void WsCallPost(StringContent content, string urlToAppend, string serviceName, bool shouldLoadingShow, bool isLoaderClose)
        {
            var isConnected = CrossConnectivity.Current.IsConnected;
            if (isConnected)
            {

                if (shouldLoadingShow)
                {
                    _progressDialogue.Show();
                }
                try
                {
                    Uri uri = new Uri("https://www.chatserver.example" + urlToAppend);

                    using HttpClient client = new HttpClient();
                    client.DefaultRequestHeaders.Add("Accept", "application/json");
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("YOUR_AUTH_TOKEN");

                    // Body and Content-Type come from how the StringContent was created, e.g.
                    // UTF-8 application/json in RequestParameter.
                    using var response = await client.PostAsync(uri, content);
                    if (response.IsSuccessStatusCode)
                    {
                        var responseContent = await response.Content.ReadAsStringAsync();
                        JObject mainObject = JObject.Parse(responseContent);
                        if (isLoaderClose)
                            CloseLoadingIndicator();
                        _responseListener.OnSuccess(mainObject, serviceName);
                    }
                    else
                    {
                        CloseLoadingIndicator();

                        if (await Mvx.Resolve<IUserDialogs>().ConfirmAsync("Something went wrong.", "Alert!", "Try Again", "Cancel"))
                        {
                            WsCallPost(content, urlToAppend, serviceName, shouldLoadingShow, isLoaderClose);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CloseLoadingIndicator();
                    if (await Mvx.Resolve<IUserDialogs>().ConfirmAsync("Something went wrong.", "Alert!", "Try Again", "Cancel"))
                    {
                        WsCallPost(content, urlToAppend, serviceName, shouldLoadingShow, isLoaderClose);
                    }
                }
            }
            else
            {
                if (await Mvx.Resolve<IUserDialogs>().ConfirmAsync("No internet connection.", "Alert!", "Try Again", "Cancel"))
                {
                    WsCallPost(content, urlToAppend, serviceName, shouldLoadingShow, isLoaderClose);
                }
            }
        }
        #endregion

        #region Socket service methods

        /// <summary>
        /// Targets port 3000 of the same host and sends only the Accept header, with no
        /// Authorization header, unlike the main-host calls.
        /// </summary>
        public async void WsCallPostSocket(StringContent content, string urlToAppend, string serviceName, bool shouldLoadingShow, bool isLoaderClose)
        {
            var isConnected = CrossConnectivity.Current.IsConnected;
            if (isConnected)
            {
                if (shouldLoadingShow)
                {
                    _progressDialogue.Show();
                }

                try
                {
                    Uri uri = new Uri("https://www.chatserver.example:3000" + urlToAppend);

                    using HttpClient client = new HttpClient();
                    client.DefaultRequestHeaders.Add("Accept", "application/json");
                    using var response = await client.PostAsync(uri, content);
                    if (response.IsSuccessStatusCode)
                    {
                        var responseContent = await response.Content.ReadAsStringAsync();
                        JObject mainObject = JObject.Parse(responseContent);
                        if (isLoaderClose)
                            CloseLoadingIndicator();
                        _responseListener.OnSuccess(mainObject, serviceName);
                    }
                    else
                    {
                        CloseLoadingIndicator();

                        if (await Mvx.Resolve<IUserDialogs>().ConfirmAsync("Something went wrong.", "Alert!", "Try Again", "Cancel"))
                        {
                            WsCallPostSocket(content, urlToAppend, serviceName, shouldLoadingShow, isLoaderClose);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only this overload writes the exception to the console before prompting.
                    Console.WriteLine(ex);
                    CloseLoadingIndicator();
                    if (await Mvx.Resolve<IUserDialogs>().ConfirmAsync("Something went wrong.", "Alert!", "Try Again", "Cancel"))
                    {
                        WsCallPostSocket(content, urlToAppend, serviceName, shouldLoadingShow, isLoaderClose);
                    }
                }
            }
            else
            {
                if (await Mvx.Resolve<IUserDialogs>().ConfirmAsync("No internet connection.", "Alert!", "Try Again", "Cancel"))
                {
                    WsCallPostSocket(content, urlToAppend, serviceName, shouldLoadingShow, isLoaderClose);
                }
            }
        }

        /// <summary>
        /// Multipart upload to port 3000 for content such as that built by
        /// RequestParameter.SocektUploadFile; no default headers are set, so the content supplies
        /// its own multipart Content-Type with boundary.
        /// </summary>
        public async void WsCallPostSocket(MultipartFormDataContent content, string urlToAppend, string serviceName, bool shouldLoadingShow, bool isLoaderClose)
        {
            var isConnected = CrossConnectivity.Current.IsConnected;
            if (isConnected)
            {
                if (shouldLoadingShow)
                {
                    _progressDialogue.Show();
                }

                try
                {
                    Uri uri = new Uri("https://www.chatserver.example:3000" + urlToAppend);

                    using var httpClient = new HttpClient();
                    using var response = await httpClient.PostAsync(uri, content);

                    if (response.IsSuccessStatusCode)
                    {
                        var responseContent = await response.Content.ReadAsStringAsync();
                        JObject mainObject = JObject.Parse(responseContent);
                        if (isLoaderClose)
                            CloseLoadingIndicator();
                        _responseListener.OnSuccess(mainObject, serviceName);
                    }
                    else
                    {
                        CloseLoadingIndicator();

                        if (await Mvx.Resolve<IUserDialogs>().ConfirmAsync("Something went wrong.", "Alert!", "Try Again", "Cancel"))
                        {
                            WsCallPostSocket(content, urlToAppend, serviceName, shouldLoadingShow, isLoaderClose);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CloseLoadingIndicator();
                    if (await Mvx.Resolve<IUserDialogs>().ConfirmAsync("Something went wrong.", "Alert!", "Try Again", "Cancel"))
                    {
                        WsCallPostSocket(content, urlToAppend, serviceName, shouldLoadingShow, isLoaderClose);
                    }
                }
            }
            else
            {
                if (await Mvx.Resolve<IUserDialogs>().ConfirmAsync("No internet connection.", "Alert!", "Try Again", "Cancel"))
                {
                    WsCallPostSocket(content, urlToAppend, serviceName, shouldLoadingShow, isLoaderClose);
                }
            }
        }

        #endregion

        #region GET Service

        /// <summary>
        /// GET against the main host with the Authorization header set in the initializer but no
        /// Accept header; a retry requests the same URL again.
        /// </summary>
        public async void wsCallGet(string urlToAppend, string serviceName, bool shouldLoadingShow, bool isLoaderClose)
        {
            var isConnected = CrossConnectivity.Current.IsConnected;
            if (isConnected)
            {
                if (shouldLoadingShow)
                {
                    _progressDialogue.Show();
                }

                try
                {
                    Uri uri = new Uri("https://www.chatserver.example" + urlToAppend);
                    using HttpClient client = new HttpClient()
                    {
                        DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("YOUR_AUTH_TOKEN")}
                    };
                     using var response = await client.GetAsync(uri);
                    if (response.IsSuccessStatusCode)
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        JObject mainObject = JObject.Parse(content);
                        if (isLoaderClose)
                            CloseLoadingIndicator();
                        _responseListener.OnSuccess(mainObject, serviceName);
                    }
                    else
                    {
                        CloseLoadingIndicator();

                        if (await Mvx.Resolve<IUserDialogs>().ConfirmAsync("Something went wrong.", "Alert!", "Try Again", "Cancel"))
                        {
                            wsCallGet(urlToAppend, serviceName, shouldLoadingShow, isLoaderClose);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CloseLoadingIndicator();
                    if (await Mvx.Resolve<IUserDialogs>().ConfirmAsync("Something went wrong.", "Alert!", "Try Again", "Cancel"))
                    {
                        wsCallGet(urlToAppend, serviceName, shouldLoadingShow, isLoaderClose);
                    }
                }
            }
            else
            {
                if (await Mvx.Resolve<IUserDialogs>().ConfirmAsync("No internet connection.", "Alert!", "Try Again", "Cancel"))
                {
                    wsCallGet(urlToAppend, serviceName, shouldLoadingShow, isLoaderClose);
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Shared by all request methods; dismisses the static dialog if one was resolved, and
        /// swallows any exception from Dismiss so a failure path can always go on to show its
        /// prompt.
        /// </summary>
        private void CloseLoadingIndicator()
        {
            try
            {
                if (_progressDialogue != null)
                {
                    _progressDialogue.Dismiss();
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion

    }
}
