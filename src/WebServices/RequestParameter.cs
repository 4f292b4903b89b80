/*
 * Builds the request bodies and URL paths that CallWebService sends. JSON bodies are assembled as
 * JObjects and wrapped in UTF-8 application/json StringContent. Several builders read the stored
 * UserProfileData JSON from ISharedPref to add the current user_id, so they need a stored profile
 * first. The upload builder produces multipart content for the port-3000 endpoints.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace QuanoDor.WebServices
{
    public class RequestParameter
	{

		/// <summary>
		/// Produces {"input":{"color":color},"operation":"color_change"}.
		/// </summary>
		public static StringContent GetDemoStringContent(String color)
		{
			JObject tempImageObj = new JObject();
			tempImageObj.Add("color",color);

			JObject searchParameter = new JObject();
			searchParameter.Add("input", tempImageObj);
			searchParameter.Add("operation", "color_change");
			// JObject.ToString() emits indented JSON, and that whitespace is sent as part of the
			// body.
			return new StringContent(searchParameter.ToString(),Encoding.UTF8,"application/json");
		}

		//FORM URL ENCODED CONTENT

		public static FormUrlEncodedContent GetDemoFormUrlEncodedContent()
		{
			// Pairs are encoded in list order as application/x-www-form-urlencoded, with values
			// percent-escaped by FormUrlEncodedContent.
			var pairs = new List<KeyValuePair<string, string>>
			{
				new KeyValuePair<string, string>("varUserId", "withdrawal_listing"),
				new KeyValuePair<string, string>("varPassword", ""),
				new KeyValuePair<string, string>("varMobileNumber", "12x6447"),
				new KeyValuePair<string, string>("varIMEInumber", "0"),
				new KeyValuePair<string, string>("varDeviceDetail", "100")
			};
			return new FormUrlEncodedContent(pairs);

		}

		//STRING CONTENT 

		#region Login Api 
		public static StringContent GetLoginContent(string username, string password, string deviceId, string userType)
		{
			// Keys are the server's field names; userType goes out under "type".
			JObject searchParameter = new JObject();
			searchParameter.Add("username", username);
			searchParameter.Add("password", password);
			searchParameter.Add("device_id", deviceId);
			searchParameter.Add("type", userType);
			return new StringContent(searchParameter.ToString(), Encoding.UTF8, "application/json");
		}
		#endregion

		#region Forgot Password
		public static StringContent GetForgotPasswordContent(string username , string userType)
		{
			JObject searchParameter = new JObject();
			searchParameter.Add("username", username);
			searchParameter.Add("type", userType);
			return new StringContent(searchParameter.ToString(), Encoding.UTF8, "application/json");
		}
		#endregion

		#region HTTP Call


		/// <summary>
		/// Reads user_id from the stored profile; the profile must hold a string user_id, since
		/// Contains is called on it.
		/// </summary>
		public static string getusrid()
		{
			JObject myData = JObject.Parse(MvvmCross.Platform.Mvx.Resolve<QuanoDor.Interfaces.ISharedPref>().GetString("UserProfileData"));
			var str = (String)myData.GetValue("user_id");

			if (str.Contains("mentor_"))// MENTOR_
			{
				// Contains matches anywhere, but Substring(7) always removes the first seven
				// characters, the prefix's length, e.g. "mentor_42" becomes "42".
				str = str.Substring(7);
			}

			return str;
		}
		public static string GetMentorList()
		{

			QuanoDor.Interfaces.ISharedPref sharedPref = MvvmCross.Platform.Mvx.Resolve<QuanoDor.Interfaces.ISharedPref>();

			var usertype = sharedPref.GetString("UserType");
			// E.g. user_id "mentor_42" and UserType <type> give
			// "/api/getmentorsbyuserid-web/42/<type>".
			return "/api/getmentorsbyuserid-web/" + getusrid() + "/" + usertype;  
		}


		public static string GetMemberChatRoomList(string mentorId)
		{
			QuanoDor.Interfaces.ISharedPref sharedPref = MvvmCross.Platform.Mvx.Resolve<QuanoDor.Interfaces.ISharedPref>();

			var usertype = sharedPref.GetString("UserType");
			JObject myData = JObject.Parse(sharedPref.GetString("UserProfileData"));
			// Uses the stored user_id as is, without the prefix stripping that getusrid applies.
			return "/api/get-user-rooms-by-mentorid-web/" + mentorId + "/" + (string)myData["user_id"] + "/" + usertype;
		}



		#endregion

		#region SOCKET Api
		public static StringContent SocketLogin()
		{
			QuanoDor.Interfaces.ISharedPref sharedPref = MvvmCross.Platform.Mvx.Resolve<QuanoDor.Interfaces.ISharedPref>();
			JObject myData = JObject.Parse(sharedPref.GetString("UserProfileData"));

			JObject searchParameter = new JObject();
			// This endpoint takes the id under "user", while the other socket bodies use
			// "user_id".
			searchParameter.Add("user", (string)myData["user_id"]);

			return new StringContent(searchParameter.ToString(), Encoding.UTF8, "application/json");
		}
		#endregion

		#region SOCKET Api
		public static StringContent SocketLastSeen(JArray jarrUser)
		{
			QuanoDor.Interfaces.ISharedPref sharedPref = MvvmCross.Platform.Mvx.Resolve<QuanoDor.Interfaces.ISharedPref>();
			JObject myData = JObject.Parse(sharedPref.GetString("UserProfileData"));

			JObject searchParameter = new JObject();
			searchParameter.Add("user_id", (string)myData["user_id"]);
			searchParameter.Add("contacts", jarrUser);
			return new StringContent(searchParameter.ToString(), Encoding.UTF8, "application/json");
		}
		#endregion

		#region SOCKET Api
		public static StringContent SocketGetMessages(String id, String type, int skip, String messagetype)
		{
			QuanoDor.Interfaces.ISharedPref sharedPref = MvvmCross.Platform.Mvx.Resolve<QuanoDor.Interfaces.ISharedPref>();
			JObject myData = JObject.Parse(sharedPref.GetString("UserProfileData"));

			JObject searchParameter = new JObject();
			searchParameter.Add("user_id", (string)myData["user_id"]);
			searchParameter.Add("id", id);
			searchParameter.Add("type", type);
			// skip is written as a JSON number, not a string.
			searchParameter.Add("skip", skip);
			searchParameter.Add("message_type", messagetype);
			return new StringContent(searchParameter.ToString(), Encoding.UTF8, "application/json");
		}
		#endregion
		#region Socket Upload Chat File
		public static MultipartFormDataContent SocektUploadFile(Stream fileData, string fileName,bool isBuySell=false)
        {
			MultipartFormDataContent multipartFormDataContent = new MultipartFormDataContent();

			byte[] byteArray;

			using (MemoryStream ms = new MemoryStream())
			{
				// Copies from the stream's current position to its end into memory, so the whole
				// file is buffered; fileData is left open for the caller to dispose.
				fileData.CopyTo(ms);
				byteArray = ms.ToArray();
			}
			var streamContent = new ByteArrayContent(byteArray);
			streamContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/octet-stream");
			// The part is named "file" with the given fileName, which the Add below relies on
			// since no name is passed to it.
			streamContent.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("form-data")
			{
				Name = "file",
				FileName = fileName
			};

			multipartFormDataContent.Add(streamContent);
			JObject searchParameter = new JObject();
			// Without isBuySell the "data" part is the empty object "{}"; with it,
			// {"message_type":"buysell"}.
			if (isBuySell)
				searchParameter.Add("message_type", "buysell");
			// StringContent created without a media type goes out as text/plain.
			multipartFormDataContent.Add(new StringContent(searchParameter.ToString()), "data");
			return multipartFormDataContent;
		}

		#endregion
	}
}
