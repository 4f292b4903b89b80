/*
 * Shows one chat room or contact conversation as a scrolling message list with an "All" filter and
 * a "BuySell" filter, and lets the user send text, pick an image or file, or start a buy/sell
 * message. OnCreate resets paging and connects the view model's socket, OnCreateView wires the
 * views and adapter and registers the fragment as the view model's socket callback, and
 * onReloadData then rebinds and scrolls the list whenever the socket delivers data. The adapter
 * picks one of eight row layouts from the message type and from whether the sender is the current
 * user. Tapping an attachment row stores its download arguments in static fields, so
 * OnRequestPermissionsResult can finish the download after a storage permission prompt. OnPause
 * and OnResume read IsNeedToDisconnect to choose between dropping and reconnecting the socket, or
 * keeping it while a picker or buy/sell screen is open and then sending or reloading on return.
 */
using System;
using System.IO;
using System.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Droid.Platform;
using Newtonsoft.Json.Linq;
using QuanoDor;
using QuanoDor.Droid.CustomControls;
using QuanoDor.Droid.Fragments.Base;
using QuanoDor.Droid.Utils;
using QuanoDor.Interfaces;
using QuanoDor.Models;
using QuanoDor.ViewModels;
using Environment = Android.OS.Environment;
using Object = Java.Lang.Object;




namespace QuanoDor.Droid.Fragments.Chatroom
{
	/// <summary>
	/// Presented inside the host's content_frame container and pushed on the back stack. It is not
	/// cached, so each visit builds a new fragment and OnCreate runs its socket setup again.
	/// </summary>
	[MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, false,
		IsCacheableFragment = false, AddToBackStack = true)]
	[Register("QuanoDor.Droid.Fragments.Chatroom")]
	public class ChatroomViewFragment : BaseFragment<ChatroomViewModel>, View.IOnClickListener, SocketCallbackInterface
	{
		MvxRecyclerView recyclerView;
		/// <summary>
		/// Static so MessageTextWatcher, a nested class with no reference to the fragment, can show
		/// and hide the buy/sell button while the user types.
		/// </summary>
		private static LinearLayout llBuySell;
		LinearLayout photoFirst, fileSecond, sendThird, llBottomView, llChatDisable;
		ImageView ivBuySell;
		/// <summary>
		/// Written by the scroll listener after every scroll with the first visible row index.
		/// </summary>
		private static int firstVisibleInListview;
		Android.Support.V7.Widget.Toolbar toolbar;
		public CustomTextView noRecordFoundBuySell;
		TextView popup_item_buy_sell, popup_item_all;
		/// <summary>
		/// This field and the seven below are static because row holders are nested classes with no
		/// fragment instance. They carry a pending download across the permission prompt: request
		/// code 3 reads the file url fields and passedView, and code 4 reads the image fields,
		/// buysellView and circleHideVisibility.
		/// </summary>
		public static bool attachmentInAllList;
		/// <summary>
		/// True when the tapped buy/sell row came from the "All" list. It chooses between
		/// messagelistimage and messagebuyselllistimage.
		/// </summary>
		public static bool buysellBool;
		public static string messagelistfileurl = "";
		public static string messagelistimage = "";
		public static string messagebuyselllistfileurl = "";
		public static string messagebuyselllistimage = "";
		public static View passedView, buysellView;
		/// <summary>
		/// The tapped row's download indicator, which loadurlfrombuyselllist hides once a download
		/// has started.
		/// </summary>
		public static ImageView circleHideVisibility;
		/// <summary>
		/// Set to true whenever the scroll listener asks for an earlier page.
		/// </summary>
		public static Boolean newmessageonscroll;


		protected override int FragmentId => Resource.Layout.fragment_chatroom_view;

		/// <summary>
		/// Filled in OnCreateView from the user_id of the stored profile JSON. Row binding compares
		/// senders with the view model's MyId instead.
		/// </summary>
		public string MyId { get; set; }

		/// <summary>
		/// Replaced on every menu tap by showPopUpMenu. OnClick dismisses whichever popup was built
		/// last.
		/// </summary>
		PopupWindow popupwindow_obj;
		Context activity;
		/// <summary>
		/// Raw color ints resolved once in OnCreateView. The Color fields on the next line wrap
		/// them for highlighting the selected popup item.
		/// </summary>
		int e4e4e4, d9l00e, white_color;
		Android.Graphics.Color color_white, color_d9l00e, color_e4e4e4;
		/// <summary>
		/// Set by popupDisplay to the inflated popup layout. OnCreateView uses its own local
		/// variable of the same name.
		/// </summary>
		View view;
		public CustomEditText messageTV;
		public ChatRoomAdapter adapter;

		/// <summary>
		/// Static context captured by OnCreateViewHolder so OnBindViewHolder can hand Picasso a
		/// context when loading avatars.
		/// </summary>
		private static Context activityforparent;
		/// <summary>
		/// True while the buy/sell filter is active, and set to true by the buy/sell button. While
		/// true, the send, photo and file buttons and the input field only show a snackbar.
		/// </summary>
		public bool manageBuySell;

		public override void OnCreate(Bundle savedInstanceState)
		{
			// Runs before any view exists. It resets the filter and both paging counters to a
			// first page of "All" before the messages are requested.
			base.OnCreate(savedInstanceState);
			// IsNeedToDisconnect true is the default: leaving the screen drops the socket. Picker
			// and buy/sell flows clear it just before they open another screen.
			ViewModel.IsNeedToDisconnect = true;
			ViewModel.SelectedItem = "All";
			ViewModel.skip = 0;
			ViewModel.buySellSkip = 0;
			// Paging starts from zero for both lists, so the first response is treated as the
			// newest page.
			ViewModel.RequestGetMessagesSocketService();
			// Cleared because the socket is connected right here. OnPause sets it to true again
			// only when it actually disconnects.
			ViewModel.IsNeedToConnectSocket = false;
			ViewModel.SocketConnect();
		}


		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			ShowBackArrow = true;
			// The toolbar title comes from the view model, so it must already be populated when
			// the view is built.
			Title = ViewModel.PageTitle;
			View view = base.OnCreateView(inflater, container, savedInstanceState);

			// Parses the stored profile JSON. A missing or malformed value makes the parse throw
			// and the view is not created.
			var jstring = JObject.Parse(Mvx.Resolve<ISharedPref>().GetString("UserProfileData"));

			MyId = (string)jstring["user_id"];
			// From this point socket events in the view model call back into onReloadData on this
			// fragment.
			ViewModel.socketCallbackInterface = this;

			HasOptionsMenu = true;
			activity = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
			var inputMethod = (InputMethodManager)inflater.Context.GetSystemService(Context.InputMethodService);
			var currentActivity = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
			// With no focused view the token is null and the hide request does nothing. This
			// avoids dereferencing a missing focus.
			IBinder binder = currentActivity.CurrentFocus == null ? null : currentActivity.CurrentFocus.WindowToken;
			inputMethod.HideSoftInputFromWindow(binder, HideSoftInputFlags.None);

			recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.recycler_view2);
			toolbar = view.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar_chatroom);
			messageTV = view.FindViewById<CustomEditText>(Resource.Id.messageTV);
			noRecordFoundBuySell = view.FindViewById<CustomTextView>(Resource.Id.noRecordFoundBuySell);
			// The adapter and layout manager are attached before ItemsSource is set, because the
			// list passes its items to the attached adapter.
			setAdapter();
			// OnCreate sets "All", so a fresh fragment binds MessagesList. The BuySell branch is
			// taken when the view is rebuilt while the buy/sell filter is still selected.
			if (ViewModel.SelectedItem.Equals("All"))
				recyclerView.ItemsSource = ViewModel.MessagesList;
			else
				recyclerView.ItemsSource = ViewModel.MessagesBuySellList;

			e4e4e4 = ContextCompat.GetColor(Context, Resource.Color.e4e4e4);
			d9l00e = ContextCompat.GetColor(Context, Resource.Color.d9l00e);
			white_color = ContextCompat.GetColor(Context, Resource.Color.white_color);
			color_e4e4e4 = new Android.Graphics.Color(e4e4e4);
			color_d9l00e = new Android.Graphics.Color(d9l00e);
			color_white = new Android.Graphics.Color(white_color);
			photoFirst = view.FindViewById<LinearLayout>(Resource.Id.photoFirst);
			fileSecond = view.FindViewById<LinearLayout>(Resource.Id.fileSecond);
			sendThird = view.FindViewById<LinearLayout>(Resource.Id.sendThird);
			llBuySell = view.FindViewById<LinearLayout>(Resource.Id.llBuySell);
			llBottomView = view.FindViewById<LinearLayout>(Resource.Id.llBottomView);
			llChatDisable = view.FindViewById<LinearLayout>(Resource.Id.llChatDisable);
			ivBuySell = view.FindViewById<ImageView>(Resource.Id.ivBuySell);

			// All five controls share OnClick, which branches on each one's resource id.
			llBuySell.SetOnClickListener(this);
			sendThird.SetOnClickListener(this);
			photoFirst.SetOnClickListener(this);
			fileSecond.SetOnClickListener(this);
			messageTV.SetOnClickListener(this);
			// Runs after the bottom bars and ivBuySell are found, because setBottomView changes
			// their visibility and image.
			setBottomView();


			// A view rebuilt under the buy/sell filter starts with the input field locked, in the
			// same way handleClickabilityOnMenuChange("BuySell") locks it.
			if (manageBuySell == true)
			{
				InputMethodManager inputMethodManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
				inputMethodManager.HideSoftInputFromWindow(messageTV.WindowToken, 0);
				messageTV.FocusableInTouchMode = false;
				messageTV.Focusable = false;
				messageTV.SetCursorVisible(false);
			}

			return view;
		}

		/// <summary>
		/// Creates a new layout manager, scroll listener and ChatRoomAdapter, and attaches them to
		/// the recycler view. The scroll listener and onReloadData later read positions from this
		/// layout manager.
		/// </summary>
		void setAdapter()
		{
			LinearLayoutManager layoutManager = new LinearLayoutManager(activity);
			// Nothing has been laid out yet, so this records RecyclerView's "no position" value.
			firstVisibleInListview = layoutManager.FindFirstVisibleItemPosition();
			// The listener gets the same layout manager the list uses, so the positions it reads
			// match what is on screen.
			XamarinRecyclerViewOnScrollListener onScrollListener = new XamarinRecyclerViewOnScrollListener(layoutManager, ViewModel);

			recyclerView.AddOnScrollListener(onScrollListener);
			recyclerView.SetLayoutManager(layoutManager);

			// The adapter shares the fragment's binding context and view model. Rows are therefore
			// bound against the same message lists the fragment swaps in.
			adapter = new ChatRoomAdapter((IMvxAndroidBindingContext)BindingContext, ViewModel);
			recyclerView.Adapter = adapter;

		}

		/// <summary>
		/// Chooses between the input bar and the "chat disabled" bar from the cached member data,
		/// then sets the buy/sell button image. If the selected contact or room is not in the
		/// cached lists, both bars keep their current visibility.
		/// </summary>
		void setBottomView()
		{
			// A contact chat needs four flags to be open. Both global chat_status and
			// private_status must be 1, and the member needs status "1" and private_status 1. For
			// example, chat_status 1 with a member whose status is "0" shows the disabled bar.
			if (ViewModel.Type.Equals("Contact"))
			{
				var current = MentorListViewModel.MembersRootObj.MembersList.FirstOrDefault(p => p.id == ViewModel.SelectedId);
				if (current != null)
				{
					if (MentorListViewModel.MembersRootObj.chat_status == 1 && MentorListViewModel.MembersRootObj.private_status == 1
					&& current.status.Equals("1") && current.private_status == 1)
					{
						llBottomView.Visibility = ViewStates.Visible;
						llChatDisable.Visibility = ViewStates.Gone;
					}
					else
					{
						llBottomView.Visibility = ViewStates.Gone;
						llChatDisable.Visibility = ViewStates.Visible;
					}
				}
			}
			else
			{
				// A room needs only the global chat_status of 1 and a room status of "1". Private
				// flags are not checked here.
				var current = MentorListViewModel.MembersRootObj.ChatRoomsList.FirstOrDefault(p => p.room_id == ViewModel.SelectedId);
				if (current != null)
				{
					if (MentorListViewModel.MembersRootObj.chat_status == 1 && current.status.Equals("1"))
					{
						llBottomView.Visibility = ViewStates.Visible;
						llChatDisable.Visibility = ViewStates.Gone;
					}
					else
					{
						llBottomView.Visibility = ViewStates.Gone;
						llChatDisable.Visibility = ViewStates.Visible;
					}
				}
			}

			// The button image reflects buysell_status, and OnClick acts on the buy/sell button
			// only when that status is 1.
			if (MentorListViewModel.MembersRootObj.buysell_status == 1)
				ivBuySell.SetImageResource(Resource.Drawable.ba_button_on);
			else
				ivBuySell.SetImageResource(Resource.Drawable.ba_button_off);
		}

		/// <summary>
		/// Downloads a buy/sell image into the tapped row. buysellBool, which is true when the tap
		/// happened under "All", chooses which stored relative path to use. The path is appended to
		/// the server base address and passed to Utility.downloadfile with the row view. If the
		/// chosen path is null or empty, nothing runs and the download indicator stays visible.
		/// </summary>
		public static void loadurlfrombuyselllist(bool buysellBool, string messagelistimage, string messagebuyselllistimage
			, View buysellimage, Android.Widget.ImageView centerImage)
		{
			if (buysellBool == true)
			{
				if (!string.IsNullOrEmpty(messagelistimage))
				{
					Utility.downloadfile("https://www.chatservice.example:3000" + messagelistimage, buysellimage);
					// Hides the row's download indicator as soon as the download is handed off.
					centerImage.Visibility = Android.Views.ViewStates.Gone;
				}
			}
			else
			{
				if (!string.IsNullOrEmpty(messagebuyselllistimage))
				{
					Utility.downloadfile("https://www.chatservice.example:3000" + messagebuyselllistimage, buysellimage);
					centerImage.Visibility = Android.Views.ViewStates.Gone;
				}
			}
		}


		/// <summary>
		/// Downloads an image or file attachment into the tapped row. attachmentInAllList chooses
		/// between the "All" url and the buy/sell url. Only null is checked here, so an empty path
		/// is still appended to the base address and passed on.
		/// </summary>
		public static void loadurlfrommessgaelist(bool attachmentInAllList, string messgaelist, string messagebuyselllistfileurl, View v)
		{
			if (attachmentInAllList == true)
			{
				if (messgaelist != null)
				{
					Utility.downloadfile("https://www.chatservice.example:3000" + messgaelist, v);
				}
			}
			else
			{
				if (messagebuyselllistfileurl != null)
				{
					Utility.downloadfile("https://www.chatservice.example:3000" + messagebuyselllistfileurl, v);
				}
			}
		}


		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater menuInflater)
		{
			Log.Debug("manageBuySell Value", manageBuySell.ToString());
			// Inflates the filter menu whose item opens the All/BuySell popup.
			menuInflater.Inflate(Resource.Menu.menu_dashboard_chat, menu);
			base.OnCreateOptionsMenu(menu, menuInflater);
			Log.Debug("manageBuySell Value", manageBuySell.ToString());
		}
		/// <summary>
		/// The filter item opens the popup. Every item, including unknown ones, is reported as
		/// handled.
		/// </summary>
		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			int id = item.ItemId;
			switch (id)
			{
				case Resource.Id.menu_filter_chat:
					showPopUpMenu(item);
					return true;
			}

			return true;
		}

		public void showPopUpMenu(IMenuItem item)
		{
			// A new popup is built on every tap and kept in popupwindow_obj so the popup item
			// clicks can dismiss it.
			popupwindow_obj = popupDisplay();
			popupwindow_obj.ShowAsDropDown(toolbar, 0, 0, GravityFlags.End);
		}

		/// <summary>
		/// Builds the filter popup, which is 300 pixels wide and wraps its content, and routes both
		/// items to OnClick. On Jelly Bean and later the currently selected filter is highlighted
		/// with the e4e4e4 background and d9l00e text, and the other item gets transparent and
		/// white.
		/// </summary>
		public PopupWindow popupDisplay()
		{
			var popupWindow = new PopupWindow(activity);
			var inflater = (LayoutInflater)activity.GetSystemService(Context.LayoutInflaterService);
			view = inflater.Inflate(Resource.Layout.popup_menu_dashboard_chat, null);

			// A focusable popup with a background drawable closes when the user touches outside
			// it, including on older Android versions.
			popupWindow.Focusable = true;
			popupWindow.Width = 300;
			popupWindow.SetBackgroundDrawable(new BitmapDrawable());
			popupWindow.Height = ViewGroup.LayoutParams.WrapContent;
			popup_item_all = (TextView)view.FindViewById(Resource.Id.popup_item_all);
			popup_item_buy_sell = (TextView)view.FindViewById(Resource.Id.popup_item_buy_sell);
			popup_item_all.SetOnClickListener(this);
			popup_item_buy_sell.SetOnClickListener(this);
			// Below Jelly Bean the items keep the colors from the layout, and no current selection
			// is shown.
			if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBean)
			{
				if (ViewModel.SelectedItem.Equals("All"))
				{
					popup_item_all.SetBackgroundColor(color_e4e4e4);
					popup_item_all.SetTextColor(color_d9l00e);

					popup_item_buy_sell.SetBackgroundColor(Android.Graphics.Color.Transparent);
					popup_item_buy_sell.SetTextColor(color_white);
				}
				else
				{
					popup_item_buy_sell.SetBackgroundColor(color_e4e4e4);
					popup_item_buy_sell.SetTextColor(color_d9l00e);

					popup_item_all.SetBackgroundColor(Android.Graphics.Color.Transparent);
					popup_item_all.SetTextColor(color_white);
				}

			}
			popupWindow.ContentView = view;

			return popupWindow;
		}

		/// <summary>
		/// Dispatches every registered click by view id. The popup item branches also re-highlight
		/// the items, dismiss the popup and lock or unlock the input field.
		/// </summary>
		public void OnClick(View view)
		{
			Log.Debug("manageBuySell Value", manageBuySell.ToString());
			int id = view.Id;

			switch (id)
			{
				// Switching back to "All" discards a draft only when it was typed under BuySell.
				// Choosing "All" again keeps the draft.
				case Resource.Id.popup_item_all:
					if (ViewModel.SelectedItem.Equals("BuySell"))
					{
						messageTV.Text = "";
					}
					manageBuySell = false;
					// SelectedItem changes before AllBuySellSelectionCommand runs, so the command
					// sees the new filter.
					ViewModel.SelectedItem = "All";


					popup_item_all.SetBackgroundColor(color_e4e4e4);
					popup_item_all.SetTextColor(color_d9l00e);

					popup_item_buy_sell.SetBackgroundColor(Android.Graphics.Color.Transparent);
					popup_item_buy_sell.SetTextColor(color_white);
					// Dismissal waits 80 ms so the new highlight is visible before the popup
					// closes.
					new Handler().PostDelayed(() => popupwindow_obj.Dismiss(), 80);



					ViewModel.AllBuySellSelectionCommand.Execute(null);
					// Makes the input field focusable again and attaches a MessageTextWatcher.
					handleClickabilityOnMenuChange("All");
					break;
				case Resource.Id.popup_item_buy_sell:

					// Switching to BuySell discards any draft typed under "All", because text
					// messages cannot be sent under this filter.
					if (ViewModel.SelectedItem.Equals("All"))
					{
						messageTV.Text = "";
					}

					manageBuySell = true;
					ViewModel.SelectedItem = "BuySell";


					popup_item_buy_sell.SetBackgroundColor(color_e4e4e4);
					popup_item_buy_sell.SetTextColor(color_d9l00e);

					popup_item_all.SetBackgroundColor(Android.Graphics.Color.Transparent);
					popup_item_all.SetTextColor(color_white);
					new Handler().PostDelayed(() => popupwindow_obj.Dismiss(), 80);


					ViewModel.AllBuySellSelectionCommand.Execute(null);
					// Hides the keyboard and makes the input field unfocusable while buy/sell is
					// selected.
					handleClickabilityOnMenuChange("BuySell");


					break;

				case Resource.Id.llBuySell:
					// The buy/sell screen opens only when buysell_status is 1. Clearing
					// IsNeedToDisconnect keeps the socket open during that screen, and OnResume
					// then sends the buy/sell message.
					if (MentorListViewModel.MembersRootObj.buysell_status == 1)
					{
						ViewModel.IsNeedToDisconnect = false;
						ViewModel.BuySellClickCommand.Execute(null);
					}
					// The lock is set even when buysell_status is not 1 and nothing opens.
					manageBuySell = true;
					break;

				// Text can be sent only while manageBuySell is false.
				case Resource.Id.sendThird:
					if (manageBuySell == true)
					{
						Mvx.Resolve<ISnackbar>().Show("Only buy/sell message is allowed when buy/sell filter is selected.");
					}
					else
					{
						// The trimmed text is URL-encoded, the percent escapes are lowercased, and
						// then '+' and "%20" are turned back into spaces. For example, "a b?"
						// encodes to "a+b%3F", becomes "a+b%3f", and is sent as "a b%3f".
						string line = messageTV.Text.Trim().Replace(" ", " ");
						line = System.Net.WebUtility.UrlEncode(line);
						line = System.Text.RegularExpressions.Regex.Replace(line,
											"(%[0-9A-F]{2})",
											m => m.Value.ToLowerInvariant());
						if (line.Contains("+") || line.Contains("%20"))
						{
							ViewModel.MessageToSent = line.Replace("+", " ").Replace("%20", " ");
						}
						else
						{
							ViewModel.MessageToSent = line;
						}


						// Whitespace-only input trims to nothing, so no message is sent and the
						// field is left as it was.
						if (ViewModel.MessageToSent.Length > 0)
						{
							// The field is cleared before the command runs, so the typed text
							// survives only in MessageToSent.
							messageTV.Text = "";
							ViewModel.SendClickCommand.Execute(null);
						}
					}
					break;

				case Resource.Id.photoFirst:
					if (manageBuySell == true)
					{
						Mvx.Resolve<ISnackbar>().Show("Only buy/sell message is allowed when buy/sell filter is selected.");
					}
					else
					{
						// Cleared so OnPause keeps the socket open while the image picker covers
						// this screen.
						ViewModel.IsNeedToDisconnect = false;

						// Request code 2 makes OnRequestPermissionsResult start the image upload
						// once storage access is granted.
						if (Utility.isPermissionGranted(mainActivity, Manifest.Permission.WriteExternalStorage))
							ViewModel.UploadImage.Execute(null);
						else
							Utility.requestPermission(mainActivity, 2, Manifest.Permission.WriteExternalStorage, false);
					}
					break;

				case Resource.Id.fileSecond:
					if (manageBuySell == true)
					{
						Mvx.Resolve<ISnackbar>().Show("Only buy/sell message is allowed when buy/sell filter is selected.");
					}
					else
					{
						ViewModel.IsNeedToDisconnect = false;

						// Request code 1 makes OnRequestPermissionsResult start the file upload
						// once storage access is granted.
						if (Utility.isPermissionGranted(mainActivity, Manifest.Permission.WriteExternalStorage))
							ViewModel.UploadFile.Execute(null);
						else
							Utility.requestPermission(mainActivity, 1, Manifest.Permission.WriteExternalStorage, false);
					}
					break;
				// A locked field is not focusable, but a tap still arrives here and explains why
				// typing is blocked.
				case Resource.Id.messageTV:
					Log.Debug("manageBuySell Value", manageBuySell.ToString());
					if (manageBuySell == true)
					{
						Mvx.Resolve<ISnackbar>().Show("Only buy/sell message is allowed when buy/sell filter is selected.");
					}
					break;
			}
		}

		/// <summary>
		/// Locks or unlocks the input field to match the selected filter. For "All" it restores
		/// focus and cursor and adds a MessageTextWatcher, so every switch to "All" adds one more
		/// watcher. All of these watchers set the same visibility. For any other value it hides the
		/// keyboard and removes focusability.
		/// </summary>
		public void handleClickabilityOnMenuChange(string selection)
		{
			if (selection.Equals("All"))
			{
				messageTV.FocusableInTouchMode = true;
				messageTV.Focusable = true;
				messageTV.SetCursorVisible(true);
				messageTV.AddTextChangedListener(new MessageTextWatcher());
			}
			else
			{
				InputMethodManager inputMethodManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
				inputMethodManager.HideSoftInputFromWindow(messageTV.WindowToken, 0);
				messageTV.FocusableInTouchMode = false;
				messageTV.Focusable = false;
				messageTV.SetCursorVisible(false);
			}
		}


		/// <summary>
		/// Resumes the action that needed storage access. Code 1 uploads a file, code 2 uploads an
		/// image, code 3 downloads an attachment from the static file fields, and code 4 downloads
		/// a buy/sell image from the static image fields. On denial the settings dialog appears
		/// only when Android will no longer show a rationale, meaning the user chose not to be
		/// asked again.
		/// </summary>
		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
		{
			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			// An interrupted request answers with no results: nothing was granted or denied.
			if (grantResults.Length == 0)
				return;

			if (requestCode == 1)
			{
				if (grantResults[0] == Permission.Granted)
				{
					// Cleared again because the upload opens a picker and the socket must stay up
					// during it.
					ViewModel.IsNeedToDisconnect = false;
					ViewModel.UploadFile.Execute(null);
				}
				else if (grantResults[0] == Permission.Denied)
				{
					if (!ShouldShowRequestPermissionRationale(Manifest.Permission.WriteExternalStorage))
						Utility.showPermissionDialog(mainActivity);
				}
			}
			else if (requestCode == 2)
			{
				if (grantResults[0] == Permission.Granted)
				{
					ViewModel.IsNeedToDisconnect = false;
					ViewModel.UploadImage.Execute(null);
				}
				else if (grantResults[0] == Permission.Denied)
				{
					if (!ShouldShowRequestPermissionRationale(Manifest.Permission.WriteExternalStorage))
						Utility.showPermissionDialog(mainActivity);
				}
			}
			else if (requestCode == 3)
			{
				if (grantResults[0] == Permission.Granted)
				{
					// Uses the arguments the tapped row stored before requesting permission. A
					// later tap would have overwritten them.
					loadurlfrommessgaelist(attachmentInAllList, messagelistfileurl, messagebuyselllistfileurl, passedView);
				}
				else if (grantResults[0] == Permission.Denied)
				{
					if (!ShouldShowRequestPermissionRationale(Manifest.Permission.WriteExternalStorage))
						Utility.showPermissionDialog(mainActivity);
				}
			}
			else if (requestCode == 4)
			{
				if (grantResults[0] == Permission.Granted)
				{
					loadurlfrombuyselllist(buysellBool, messagelistimage, messagebuyselllistimage, buysellView, circleHideVisibility);
				}
				else if (grantResults[0] == Permission.Denied)
				{
					if (!ShouldShowRequestPermissionRationale(Manifest.Permission.WriteExternalStorage))
						Utility.showPermissionDialog(mainActivity);
				}
			}
		}

		/// <summary>
		/// Keeps the buy/sell button visible only while the input field is empty. For example,
		/// typing "h" hides the button, and deleting it brings the button back. It reaches the
		/// button through the static llBuySell, because this nested class holds no fragment
		/// reference.
		/// </summary>
		private class MessageTextWatcher : Object, Android.Text.ITextWatcher
		{
			string afterTextChanged = "";
			string beforeTextChanged = "";
			string onTextChanged = "";
			public Activity Activity;

			public void AfterTextChanged(IEditable s)
			{
				afterTextChanged = s.ToString();
				Log.Debug("afterTextChanged", "afterTextChanged:------" + afterTextChanged);
			}

			public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
			{
				beforeTextChanged = s.ToString();
				Log.Debug("beforeTextChanged", "beforeTextChanged:------" + afterTextChanged);

				// Hidden before every edit. OnTextChanged then shows it again only when the
				// resulting text is empty.
				llBuySell.Visibility = ViewStates.Gone;
			}

			public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
			{
				onTextChanged = s.ToString();
				Log.Debug("onTextChanged", "onTextChanged:------" + afterTextChanged);
				llBuySell.Visibility = ViewStates.Gone;


				// Length is read after the edit, so clearing the last character makes the button
				// visible again.
				if (s.Length() == 0)
				{
					llBuySell.Visibility = ViewStates.Visible;
				}
			}
		}

		/// <summary>
		/// Binds both message lists into eight row layouts. OnCreateViewHolder creates holders by
		/// view type, and OnBindViewHolder fills the avatar, attachment icon and text that the
		/// bindings in the layouts do not set.
		/// </summary>
		public class ChatRoomAdapter : MvxRecyclerAdapter
		{
			public readonly ChatroomViewModel viewModel;
			public IMvxAndroidBindingContext bindContextAdapter;

			public ChatRoomAdapter(IMvxAndroidBindingContext bindingContext, ChatroomViewModel viewModel) : base(bindingContext)
			{
				this.viewModel = viewModel;
				this.bindContextAdapter = bindingContext;
			}

			/// <summary>
			/// After the base binding, exactly one of the casts below succeeds, namely the holder
			/// type created for this position's view type. The branches must match GetItemViewType
			/// exactly, or the branch taken here dereferences a null holder.
			/// </summary>
			public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
			{
				base.OnBindViewHolder(holder, position);
				BuySellRightHolder brh = holder as BuySellRightHolder;
				BuySellLeftHolder blh = holder as BuySellLeftHolder;
				ImageRighHolder irh = holder as ImageRighHolder;
				ImageLeftHolder ilh = holder as ImageLeftHolder;
				FileRightHolder frh = holder as FileRightHolder;
				FileLeftHolder flh = holder as FileLeftHolder;
				SenderHolder shh = holder as SenderHolder;
				ReceiverHolder rhh = holder as ReceiverHolder;
				Messages message = null;
				// The message is read from the list of the current filter, not from the bound
				// ItemsSource. The two must stay in sync, which is why every rebind swaps
				// ItemsSource whenever SelectedItem changes.
				if (viewModel.SelectedItem.Equals("All"))
					message = viewModel.MessagesList[position];
				else
					message = viewModel.MessagesBuySellList[position];

				if (message.message_type != null)
				{
					if (message.message_type.Equals("buysell"))
					{
						if (message.sent_by.Equals(viewModel.MyId))
						{
							// With no avatar url, the initials frame is shown. Initials are filled
							// only when the user has a non-empty name, otherwise the text is
							// blanked.
							if (string.IsNullOrWhiteSpace(message.userImage))
							{
								brh.buysell_right_pp_text_frame.Visibility = ViewStates.Visible;
								brh.buysell_right_pp_image.Visibility = ViewStates.Gone;
								if (message.userName.Length > 0)
								{
									brh.buysell_right_pp_text.Text = message.initials;
								}
								else
								{
									brh.buysell_right_pp_text.Text = "";
								}
							}
							else
							{
								brh.buysell_right_pp_text_frame.Visibility = ViewStates.Gone;
								brh.buysell_right_pp_image.Visibility = ViewStates.Visible;
								// Avatar paths are relative and are appended to the server base
								// address. NoFade shows the image at once, so recycled rows do not
								// flash.
								Square.Picasso.Picasso.With(activityforparent).Load("http://www.chatservice.example" + message.userImage).NoFade().Into(brh.buysell_right_pp_image);
							}

							// The image area appears only when the buy/sell message carries an
							// image path.
							if (string.IsNullOrEmpty(message.buysell.image) || message.buysell.image == null)
							{
								brh.iv_buysell_right.Visibility = ViewStates.Gone;

							}
							else
							{
								brh.iv_buysell_right.Visibility = ViewStates.Visible;
							}
							// The download indicator is hidden when a file named after the last
							// path segment already exists at the root of external storage. For
							// example, an image "/up/a1.png" is looked up as "<storage>/a1.png".
							var filename = ("http://www.chatservice.example:3000" + message.buysell.image).Split('/').Last();
							var path = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
							var fullname = System.IO.Path.Combine(path.ToString(), filename);
							if (System.IO.File.Exists(fullname))
							{
								brh.download_buy_sell_right.Visibility = ViewStates.Gone;
							}
							else
							{
								brh.download_buy_sell_right.Visibility = ViewStates.Visible;
							}
						}
						else
						{
							if (string.IsNullOrWhiteSpace(message.userImage))
							{
								blh.buysell_left_pp_text_frame.Visibility = ViewStates.Visible;
								blh.buysell_left_pp_image.Visibility = ViewStates.Gone;
								if (message.userName.Length > 0)
								{
									blh.buysell_left_pp_text.Text = message.initials;
								}
								else
								{
									blh.buysell_left_pp_text.Text = "";
								}
							}
							else
							{
								blh.buysell_left_pp_text_frame.Visibility = ViewStates.Gone;
								blh.buysell_left_pp_image.Visibility = ViewStates.Visible;
								Square.Picasso.Picasso.With(activityforparent).Load("http://www.chatservice.example" + message.userImage).NoFade().Into(blh.buysell_left_pp_image);

							}

							if (string.IsNullOrEmpty(message.buysell.image) || message.buysell.image == null)
							{
								blh.iv_buysell_left.Visibility = ViewStates.Gone;

							}
							else
							{
								blh.iv_buysell_left.Visibility = ViewStates.Visible;
							}
							var filename = ("http://www.chatservice.example:3000" + message.buysell.image).Split('/').Last();
							var path = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
							var fullname = System.IO.Path.Combine(path.ToString(), filename);
							if (System.IO.File.Exists(fullname))
							{
								blh.download_buy_sell_left.Visibility = ViewStates.Gone;
							}
							else
							{
								blh.download_buy_sell_left.Visibility = ViewStates.Visible;
							}
						}
					}

					else if (message.message_type.Equals("image"))
					{
						if (message.sent_by.Equals(viewModel.MyId))
						{
							if (string.IsNullOrWhiteSpace(message.userImage))
							{
								irh.image_right_pp_text_frame.Visibility = ViewStates.Visible;
								irh.image_right_pp_image.Visibility = ViewStates.Gone;
								if (message.userName.Length > 0)
								{
									irh.image_right_pp_text.Text = message.initials;
								}
								else
								{
									irh.image_right_pp_text.Text = "";
								}
							}
							else
							{
								irh.image_right_pp_text_frame.Visibility = ViewStates.Gone;
								irh.image_right_pp_image.Visibility = ViewStates.Visible;
								Square.Picasso.Picasso.With(activityforparent).Load("http://www.chatservice.example" + message.userImage).NoFade().Into(irh.image_right_pp_image);

							}
							// The icon is chosen from the text after the last '.', ignoring case.
							// PDF, image (png, jpg, jpeg), Word (doc, docx) and Excel (xls, xlsx)
							// get their own icons, and anything else gets the doc icon. For
							// example, "r.XLSX" shows xlsicon. A url without a '.' is compared as
							// a whole and also ends up with the doc icon.
							var extension = message.file_url.Split('.').Last();
							if (extension.Equals("pdf", StringComparison.InvariantCultureIgnoreCase))
							{
								irh.extension_image_right.SetImageResource(QuanoDor.Droid.Resource.Drawable.pdficon);
							}
							else if (extension.Equals("png", StringComparison.InvariantCultureIgnoreCase) || extension.Equals("jpg", StringComparison.InvariantCultureIgnoreCase)
							   || extension.Equals("jpeg", StringComparison.InvariantCultureIgnoreCase))
							{
								irh.extension_image_right.SetImageResource(QuanoDor.Droid.Resource.Drawable.imageicon);
							}
							else if (extension.Equals("doc", StringComparison.InvariantCultureIgnoreCase) || extension.Equals("docx", StringComparison.InvariantCultureIgnoreCase))
							{
								irh.extension_image_right.SetImageResource(QuanoDor.Droid.Resource.Drawable.docicon);
							}
							else if (extension.Equals("xls", StringComparison.InvariantCultureIgnoreCase) || extension.Equals("xlsx", StringComparison.InvariantCultureIgnoreCase))
							{
								irh.extension_image_right.SetImageResource(QuanoDor.Droid.Resource.Drawable.xlsicon);
							}
							else
								irh.extension_image_right.SetImageResource(QuanoDor.Droid.Resource.Drawable.docicon);
						}
						else
						{
							if (string.IsNullOrWhiteSpace(message.userImage))
							{
								ilh.image_left_pp_text_frame.Visibility = ViewStates.Visible;
								ilh.image_left_pp_image.Visibility = ViewStates.Gone;
								if (message.userName.Length > 0)
								{
									ilh.image_left_pp_text.Text = message.initials;
								}
								else
								{
									ilh.image_left_pp_text.Text = "";
								}
							}
							else
							{
								ilh.image_left_pp_text_frame.Visibility = ViewStates.Gone;
								ilh.image_left_pp_image.Visibility = ViewStates.Visible;
								Square.Picasso.Picasso.With(activityforparent).Load("http://www.chatservice.example" + message.userImage).NoFade().Into(ilh.image_left_pp_image);
							}
							var extension = message.file_url.Split('.').Last();
							if (extension.Equals("pdf", StringComparison.InvariantCultureIgnoreCase))
							{
								ilh.extension_image_left.SetImageResource(QuanoDor.Droid.Resource.Drawable.pdficon);
							}
							else if (extension.Equals("png", StringComparison.InvariantCultureIgnoreCase) || extension.Equals("jpg", StringComparison.InvariantCultureIgnoreCase)
								|| extension.Equals("jpeg", StringComparison.InvariantCultureIgnoreCase))
							{
								ilh.extension_image_left.SetImageResource(QuanoDor.Droid.Resource.Drawable.imageicon);
							}
							else if (extension.Equals("doc", StringComparison.InvariantCultureIgnoreCase) || extension.Equals("docx", StringComparison.InvariantCultureIgnoreCase))
							{
								ilh.extension_image_left.SetImageResource(QuanoDor.Droid.Resource.Drawable.docicon);
							}
							else if (extension.Equals("xls", StringComparison.InvariantCultureIgnoreCase) || extension.Equals("xlsx", StringComparison.InvariantCultureIgnoreCase))
							{
								ilh.extension_image_left.SetImageResource(QuanoDor.Droid.Resource.Drawable.xlsicon);
							}
							else
								ilh.extension_image_left.SetImageResource(QuanoDor.Droid.Resource.Drawable.docicon);
						}
					}

					else
					{
						if (message.sent_by.Equals(viewModel.MyId))
						{
							if (string.IsNullOrWhiteSpace(message.userImage))
							{
								frh.file_right_pp_text_frame.Visibility = ViewStates.Visible;
								frh.file_right_pp_image.Visibility = ViewStates.Gone;
								if (message.userName.Length > 0)
								{
									frh.file_right_pp_text.Text = message.initials;
								}
								else
								{
									frh.file_right_pp_text.Text = "";
								}
							}
							else
							{
								frh.file_right_pp_text_frame.Visibility = ViewStates.Gone;
								frh.file_right_pp_image.Visibility = ViewStates.Visible;
								Square.Picasso.Picasso.With(activityforparent).Load("http://www.chatservice.example" + message.userImage).NoFade().Into(frh.file_right_pp_image);

							}
							var extension = message.file_url.Split('.').Last();
							if (extension.Equals("pdf", StringComparison.InvariantCultureIgnoreCase))
							{
								frh.extension_file_right.SetImageResource(QuanoDor.Droid.Resource.Drawable.pdficon);
							}
							else if (extension.Equals("png", StringComparison.InvariantCultureIgnoreCase) || extension.Equals("jpg", StringComparison.InvariantCultureIgnoreCase)
							   || extension.Equals("jpeg", StringComparison.InvariantCultureIgnoreCase))
							{
								frh.extension_file_right.SetImageResource(QuanoDor.Droid.Resource.Drawable.imageicon);
							}
							else if (extension.Equals("doc", StringComparison.InvariantCultureIgnoreCase) || extension.Equals("docx", StringComparison.InvariantCultureIgnoreCase))
							{
								frh.extension_file_right.SetImageResource(QuanoDor.Droid.Resource.Drawable.docicon);
							}
							else if (extension.Equals("xls", StringComparison.InvariantCultureIgnoreCase) || extension.Equals("xlsx", StringComparison.InvariantCultureIgnoreCase))
							{
								frh.extension_file_right.SetImageResource(QuanoDor.Droid.Resource.Drawable.xlsicon);
							}
							else
								frh.extension_file_right.SetImageResource(QuanoDor.Droid.Resource.Drawable.docicon);
						}
						else
						{
							if (string.IsNullOrWhiteSpace(message.userImage))
							{
								flh.file_left_pp_text_frame.Visibility = ViewStates.Visible;
								flh.file_left_pp_image.Visibility = ViewStates.Gone;
								if (message.userName.Length > 0)
								{
									flh.file_left_pp_text.Text = message.initials;
								}
								else
								{
									flh.file_left_pp_text.Text = "";
								}
							}
							else
							{
								flh.file_left_pp_text_frame.Visibility = ViewStates.Gone;
								flh.file_left_pp_image.Visibility = ViewStates.Visible;
								Square.Picasso.Picasso.With(activityforparent).Load("http://www.chatservice.example" + message.userImage).NoFade().Into(flh.file_left_pp_image);

							}
							var extension = message.file_url.Split('.').Last();
							if (extension.Equals("pdf", StringComparison.InvariantCultureIgnoreCase))
							{
								flh.extension_file_left.SetImageResource(QuanoDor.Droid.Resource.Drawable.pdficon);
							}
							else if (extension.Equals("png", StringComparison.InvariantCultureIgnoreCase) || extension.Equals("jpg", StringComparison.InvariantCultureIgnoreCase)
								|| extension.Equals("jpeg", StringComparison.InvariantCultureIgnoreCase))
							{
								flh.extension_file_left.SetImageResource(QuanoDor.Droid.Resource.Drawable.imageicon);
							}
							else if (extension.Equals("doc", StringComparison.InvariantCultureIgnoreCase) || extension.Equals("docx", StringComparison.InvariantCultureIgnoreCase))
							{
								flh.extension_file_left.SetImageResource(QuanoDor.Droid.Resource.Drawable.docicon);
							}
							else if (extension.Equals("xls", StringComparison.InvariantCultureIgnoreCase) || extension.Equals("xlsx", StringComparison.InvariantCultureIgnoreCase))
							{
								flh.extension_file_left.SetImageResource(QuanoDor.Droid.Resource.Drawable.xlsicon);
							}
							else
								flh.extension_file_left.SetImageResource(QuanoDor.Droid.Resource.Drawable.docicon);
						}
					}
				}
				else
				{
					if (message.sent_by.Equals(viewModel.MyId))
					{
						if (string.IsNullOrWhiteSpace(message.userImage))
						{
							shh.sender_right_pp_text_frame.Visibility = ViewStates.Visible;
							shh.sender_right_pp_image.Visibility = ViewStates.Gone;
							if (message.userName.Length > 0)
							{
								shh.sender_right_pp_text.Text = message.initials;
							}
							else
							{
								shh.sender_right_pp_text.Text = "";
							}
						}
						else
						{
							shh.sender_right_pp_text_frame.Visibility = ViewStates.Gone;
							shh.sender_right_pp_image.Visibility = ViewStates.Visible;
							Square.Picasso.Picasso.With(activityforparent).Load("http://www.chatservice.example" + message.userImage).NoFade().Into(shh.sender_right_pp_image);
						}

						// When text is missing or empty, the message field is shown unchanged.
						if (message.text == null || message.text.Length == 0)
						{
							shh.tv_sender_text_mes.Text = message.message;
						}
						else
						{
							string text;
							// Text containing '+' is shown as stored. Other text is URL-decoded
							// and any escapes still left are lowercased. For example, stored "a
							// b%3f" is shown as "a b?".
							if (message.text.Contains("+"))
							{
								text = message.text;
							}
							else
							{
								text = System.Net.WebUtility.UrlDecode(message.text);
								text = System.Text.RegularExpressions.Regex.Replace(text,
													"(%[0-9A-F]{2})",
													m => m.Value.ToLowerInvariant());
							}

							shh.tv_sender_text_mes.Text = text;
						}
					}
					else
					{
						if (string.IsNullOrWhiteSpace(message.userImage))
						{
							rhh.reciver_left_pp_text_frame.Visibility = ViewStates.Visible;
							rhh.reciver_left_pp_image.Visibility = ViewStates.Gone;
							if (message.userName.Length > 0)
							{
								rhh.reciver_left_pp_text.Text = message.initials;
							}
							else
							{
								rhh.reciver_left_pp_text.Text = "";
							}
						}
						else
						{
							rhh.reciver_left_pp_text_frame.Visibility = ViewStates.Gone;
							rhh.reciver_left_pp_image.Visibility = ViewStates.Visible;
							Square.Picasso.Picasso.With(activityforparent).Load("http://www.chatservice.example" + message.userImage).NoFade().Into(rhh.reciver_left_pp_image);

						}

						if (message.text == null || message.text.Length == 0)
						{
							rhh.tv_receiver_text_mes.Text = message.message;
						}
						else
						{
							string text;
							if (message.text.Contains("+"))
							{
								text = message.text;
							}
							else
							{
								text = System.Net.WebUtility.UrlDecode(message.text);
								text = System.Text.RegularExpressions.Regex.Replace(text,
													"(%[0-9A-F]{2})",
													m => m.Value.ToLowerInvariant());
							}
							rhh.tv_receiver_text_mes.Text = text;
						}
					}
				}
			}

			/// <summary>
			/// Inflates the layout for the view type inside a new frame whose data context is the
			/// view model, using a new binding context for each row. Types 0 and 1 are buy/sell
			/// rows (own and other), 2 and 3 are image rows, 4 and 5 are file rows, and 6 and 7 are
			/// text rows.
			/// </summary>
			public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
			{
				// Saved in a static field so OnBindViewHolder can give Picasso a context without
				// holding a fragment reference.
				activityforparent = parent.Context;
				var bindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);

				var view = new MvxFrameControl(parent.Context, null)
				{
					LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
					DataContext = viewModel
				};

				switch (viewType)
				{
					case 0:
						var vh_buysell_right = bindingContext.BindingInflate(Resource.Layout.layout_buysell_message_right_item, view);
						return new BuySellRightHolder(vh_buysell_right, bindingContext, viewModel);
					case 1:
						var vh_buysell_left = bindingContext.BindingInflate(Resource.Layout.layout_buysell_message_left_item, view);
						return new BuySellLeftHolder(vh_buysell_left, bindingContext, viewModel);

					case 2:
						var vh_image_right = bindingContext.BindingInflate(Resource.Layout.image_message_right, view);
						return new ImageRighHolder(vh_image_right, bindingContext, viewModel);
					case 3:
						var vh_image_left = bindingContext.BindingInflate(Resource.Layout.image_message_left, view);
						return new ImageLeftHolder(vh_image_left, bindingContext, viewModel);

					case 4:
						var vh = bindingContext.BindingInflate(Resource.Layout.file_message_right_row_item, view);
						return new FileRightHolder(vh, bindingContext, viewModel);
					case 5:
						var vh_text_left = bindingContext.BindingInflate(Resource.Layout.file_message_left_row_item, view);
						return new FileLeftHolder(vh_text_left, bindingContext, viewModel);


					case 6:
						var vh_text = bindingContext.BindingInflate(Resource.Layout.text_sender_row_item, view);
						return new SenderHolder(vh_text, bindingContext, viewModel);
					case 7:
						var vh_text_reciever = bindingContext.BindingInflate(Resource.Layout.text_reciever_row_item, view);
						return new ReceiverHolder(vh_text_reciever, bindingContext, viewModel);

					// Not reached, because GetItemViewType returns only 0 through 7.
					default:
						return null;
				}
			}


			public override object GetItem(int viewPosition)
			{
				return base.GetItem(viewPosition);
			}

			/// <summary>
			/// Maps each message to the view type OnCreateViewHolder inflates. The message type
			/// gives the pair and sender equality with MyId gives the side. For example, an "image"
			/// message from someone else is type 3, and a message with a null type sent by the user
			/// is type 6.
			/// </summary>
			public override int GetItemViewType(int position)
			{
				var message = (Messages)GetItem(position);

				if (message.message_type != null)
				{
					if (message.message_type.Equals("buysell"))
					{
						if (message.sent_by.Equals(viewModel.MyId))
						{
							return 0;
						}

						else
						{
							return 1;
						}
					}

					else if (message.message_type.Equals("image"))
					{
						if (message.sent_by.Equals(viewModel.MyId))
						{
							return 2;
						}

						else
						{
							return 3;
						}
					}

					else
					{
						if (message.sent_by.Equals(viewModel.MyId))
						{
							return 4;
						}

						else
						{
							return 5;
						}
					}
				}
				else
				{
					if (message.sent_by.Equals(viewModel.MyId))
					{
						return 6;
					}

					else
					{
						return 7;
					}
				}
			}





			/// <summary>
			/// Holds the views of the user's own buy/sell row, which OnBindViewHolder fills in. A
			/// tap on the row downloads the row's image.
			/// </summary>
			public class BuySellRightHolder : MvxRecyclerViewHolder, View.IOnClickListener
			{
				public readonly ChatroomViewModel viewModel;
				public RelativeLayout iv_buysell_right;
				public ImageView download_buy_sell_right;
				public ImageView buysell_right_pp_image;
				public FrameLayout buysell_right_pp_text_frame;
				public CustomTextView buysell_right_pp_text;

				public BuySellRightHolder(View itemView, IMvxAndroidBindingContext context, ChatroomViewModel viewModel) : base(itemView, context)
				{
					this.viewModel = viewModel;
					iv_buysell_right = itemView.FindViewById<RelativeLayout>(Resource.Id.iv_buysell_rightt);
					download_buy_sell_right = itemView.FindViewById<ImageView>(Resource.Id.download_buy_sell_right);
					buysell_right_pp_image = itemView.FindViewById<ImageView>(Resource.Id.buysell_right_pp_image);
					buysell_right_pp_text_frame = itemView.FindViewById<FrameLayout>(Resource.Id.buysell_right_pp_text_frame);
					buysell_right_pp_text = itemView.FindViewById<CustomTextView>(Resource.Id.buysell_right_pp_text);
					itemView.SetOnClickListener(this);
				}

				/// <summary>
				/// Stores the tap's view, list choice and indicator in the static fields first, so
				/// a permission prompt with request code 4 can finish the download later. Position
				/// indexes the list of the current filter, and rows without an image do nothing.
				/// </summary>
				public void OnClick(View v)
				{
					buysellView = v;
					buysellBool = viewModel.SelectedItem.Equals("All");
					circleHideVisibility = download_buy_sell_right;
					viewModel.IsNeedToDisconnect = false;

					if (viewModel.SelectedItem.Equals("All"))
					{
						messagelistimage = viewModel.MessagesList[Position].buysell.image;

						if (!string.IsNullOrEmpty(viewModel.MessagesList[Position].buysell.image))
						{
							if (Utility.isPermissionGranted(BaseFragment.mainActivity, Manifest.Permission.WriteExternalStorage))
								loadurlfrombuyselllist(buysellBool, messagelistimage, messagebuyselllistimage, buysellView, circleHideVisibility);
							else
								Utility.requestPermission(mainActivity, 4, Manifest.Permission.WriteExternalStorage, false);
						}
					}
					else
					{
						messagebuyselllistimage = viewModel.MessagesBuySellList[Position].buysell.image;

						if (!string.IsNullOrEmpty(viewModel.MessagesBuySellList[Position].buysell.image))
						{
							if (Utility.isPermissionGranted(BaseFragment.mainActivity, Manifest.Permission.WriteExternalStorage))
								loadurlfrombuyselllist(buysellBool, messagelistimage, messagebuyselllistimage, buysellView, circleHideVisibility);
							else
								Utility.requestPermission(mainActivity, 4, Manifest.Permission.WriteExternalStorage, false);
						}
					}
				}
			}

			/// <summary>
			/// The same as BuySellRightHolder for buy/sell rows sent by other users. It uses the
			/// left-side views and indicator.
			/// </summary>
			public class BuySellLeftHolder : MvxRecyclerViewHolder, View.IOnClickListener
			{
				public ImageView buysell_left_pp_image;
				public FrameLayout buysell_left_pp_text_frame;
				public CustomTextView buysell_left_pp_text;
				public readonly ChatroomViewModel viewModel;
				public RelativeLayout iv_buysell_left;
				public ImageView download_buy_sell_left;

				public BuySellLeftHolder(View itemView, IMvxAndroidBindingContext context, ChatroomViewModel viewModel) : base(itemView, context)
				{
					this.viewModel = viewModel;
					iv_buysell_left = itemView.FindViewById<RelativeLayout>(Resource.Id.iv_buysell_left);
					download_buy_sell_left = itemView.FindViewById<ImageView>(Resource.Id.download_buy_sell_left);
					buysell_left_pp_image = itemView.FindViewById<ImageView>(Resource.Id.buysell_left_pp_image);
					buysell_left_pp_text_frame = itemView.FindViewById<FrameLayout>(Resource.Id.buysell_left_pp_text_frame);
					buysell_left_pp_text = itemView.FindViewById<CustomTextView>(Resource.Id.buysell_left_pp_text);
					itemView.SetOnClickListener(this);
				}

				/// <summary>
				/// Uses the same flow as the right holder: save the static arguments, then download
				/// at once or ask for permission with request code 4.
				/// </summary>
				public void OnClick(View v)
				{
					buysellView = v;
					buysellBool = viewModel.SelectedItem.Equals("All");
					circleHideVisibility = download_buy_sell_left;

					viewModel.IsNeedToDisconnect = false;

					if (viewModel.SelectedItem.Equals("All"))
					{
						messagelistimage = viewModel.MessagesList[Position].buysell.image;

						if (!string.IsNullOrEmpty(viewModel.MessagesList[Position].buysell.image))
						{
							if (Utility.isPermissionGranted(BaseFragment.mainActivity, Manifest.Permission.WriteExternalStorage))
								loadurlfrombuyselllist(buysellBool, messagelistimage, messagebuyselllistimage, buysellView, circleHideVisibility);
							else
								Utility.requestPermission(mainActivity, 4, Manifest.Permission.WriteExternalStorage, false);
						}
					}
					else
					{
						messagebuyselllistimage = viewModel.MessagesBuySellList[Position].buysell.image;

						if (!string.IsNullOrEmpty(viewModel.MessagesBuySellList[Position].buysell.image))
						{
							if (Utility.isPermissionGranted(BaseFragment.mainActivity, Manifest.Permission.WriteExternalStorage))
								loadurlfrombuyselllist(buysellBool, messagelistimage, messagebuyselllistimage, buysellView, circleHideVisibility);
							else
								Utility.requestPermission(mainActivity, 4, Manifest.Permission.WriteExternalStorage, false);
						}
					}
				}
			}

			/// <summary>
			/// Holds the user's own image row. A tap downloads the attachment through
			/// loadurlfrommessgaelist.
			/// </summary>
			public class ImageRighHolder : MvxRecyclerViewHolder, View.IOnClickListener
			{
				public readonly ChatroomViewModel viewModel;
				public ImageView extension_image_right;
				public FrameLayout image_right_pp_text_frame;
				public CustomTextView image_right_pp_text;
				public ImageView image_right_pp_image;

				public ImageRighHolder(View itemView, IMvxAndroidBindingContext context, ChatroomViewModel viewModel) : base(itemView, context)
				{
					this.viewModel = viewModel;
					extension_image_right = itemView.FindViewById<ImageView>(Resource.Id.extension_image_right);
					image_right_pp_text_frame = itemView.FindViewById<FrameLayout>(Resource.Id.image_right_pp_text_frame);
					image_right_pp_text = itemView.FindViewById<CustomTextView>(Resource.Id.image_right_pp_text);
					image_right_pp_image = itemView.FindViewById<ImageView>(Resource.Id.image_right_pp_image);
					itemView.SetOnClickListener(this);
				}

				/// <summary>
				/// The url is saved before the null check, so a row without an attachment also
				/// overwrites the saved url. Downloads waiting for permission use request code 3.
				/// </summary>
				public void OnClick(View v)
				{
					viewModel.IsNeedToDisconnect = false;
					passedView = v;
					attachmentInAllList = viewModel.SelectedItem.Equals("All");

					if (viewModel.SelectedItem.Equals("All"))
					{
						messagelistfileurl = viewModel.MessagesList[Position].file_url;

						if (viewModel.MessagesList[Position].file_url != null)
						{
							if (Utility.isPermissionGranted(mainActivity, Manifest.Permission.WriteExternalStorage))
								loadurlfrommessgaelist(attachmentInAllList, messagelistfileurl, messagebuyselllistfileurl, passedView);
							else
								Utility.requestPermission(mainActivity, 3, Manifest.Permission.WriteExternalStorage, false);
						}
					}
					else
					{
						messagebuyselllistfileurl = viewModel.MessagesBuySellList[Position].file_url;

						if (viewModel.MessagesBuySellList[Position].file_url != null)
						{
							if (Utility.isPermissionGranted(mainActivity, Manifest.Permission.WriteExternalStorage))
								loadurlfrommessgaelist(attachmentInAllList, messagelistfileurl, messagebuyselllistfileurl, passedView);
							else
								Utility.requestPermission(mainActivity, 3, Manifest.Permission.WriteExternalStorage, false);
						}
					}
				}
			}

			/// <summary>
			/// Holds image rows from other users. Unlike the right holder, it saves the url only
			/// when one exists.
			/// </summary>
			public class ImageLeftHolder : MvxRecyclerViewHolder, View.IOnClickListener
			{
				public readonly ChatroomViewModel viewModel;
				public ImageView extension_image_left;
				public FrameLayout image_left_pp_text_frame;
				public CustomTextView image_left_pp_text;
				public ImageView image_left_pp_image;

				public ImageLeftHolder(View itemView, IMvxAndroidBindingContext context, ChatroomViewModel viewModel) : base(itemView, context)
				{
					this.viewModel = viewModel;
					extension_image_left = itemView.FindViewById<ImageView>(Resource.Id.extension_image_left);
					image_left_pp_text_frame = itemView.FindViewById<FrameLayout>(Resource.Id.image_left_pp_text_frame);
					image_left_pp_text = itemView.FindViewById<CustomTextView>(Resource.Id.image_left_pp_text);
					image_left_pp_image = itemView.FindViewById<ImageView>(Resource.Id.image_left_pp_image);
					itemView.SetOnClickListener(this);
				}

				public void OnClick(View v)
				{
					viewModel.IsNeedToDisconnect = false;
					passedView = v;
					attachmentInAllList = viewModel.SelectedItem.Equals("All");

					if (viewModel.SelectedItem.Equals("All"))
					{
						if (viewModel.MessagesList[Position].file_url != null)
						{
							messagelistfileurl = viewModel.MessagesList[Position].file_url;
							if (Utility.isPermissionGranted(mainActivity, Manifest.Permission.WriteExternalStorage))
								loadurlfrommessgaelist(attachmentInAllList, messagelistfileurl, messagebuyselllistfileurl, passedView);
							else
								Utility.requestPermission(mainActivity, 3, Manifest.Permission.WriteExternalStorage, false);
						}
					}
					else
					{
						if (viewModel.MessagesBuySellList[Position].file_url != null)
						{
							messagebuyselllistfileurl = viewModel.MessagesBuySellList[Position].file_url;
							if (Utility.isPermissionGranted(mainActivity, Manifest.Permission.WriteExternalStorage))
								loadurlfrommessgaelist(attachmentInAllList, messagelistfileurl, messagebuyselllistfileurl, passedView);
							else
								Utility.requestPermission(mainActivity, 3, Manifest.Permission.WriteExternalStorage, false);
						}
					}
				}
			}

			/// <summary>
			/// Holds the user's own file row, including the file container and the extension icon.
			/// </summary>
			public class FileRightHolder : MvxRecyclerViewHolder, View.IOnClickListener
			{
				public readonly ChatroomViewModel viewModel;
				public LinearLayout chat_message_file_right;
				public ImageView extension_file_right;
				public FrameLayout file_right_pp_text_frame;
				public CustomTextView file_right_pp_text;
				public ImageView file_right_pp_image;

				public FileRightHolder(View itemView, IMvxAndroidBindingContext context, ChatroomViewModel viewModel) : base(itemView, context)
				{
					this.viewModel = viewModel;
					chat_message_file_right = itemView.FindViewById<LinearLayout>(Resource.Id.chat_message_file_right);
					extension_file_right = itemView.FindViewById<ImageView>(Resource.Id.extension_file_right);
					file_right_pp_text_frame = itemView.FindViewById<FrameLayout>(Resource.Id.file_right_pp_text_frame);
					file_right_pp_text = itemView.FindViewById<CustomTextView>(Resource.Id.file_right_pp_text);
					file_right_pp_image = itemView.FindViewById<ImageView>(Resource.Id.file_right_pp_image);
					itemView.SetOnClickListener(this);
				}

				/// <summary>
				/// Follows the same order as ImageRighHolder.OnClick: save the static arguments,
				/// check for a url, then download or ask for permission with code 3.
				/// </summary>
				public void OnClick(View v)
				{
					viewModel.IsNeedToDisconnect = false;
					passedView = v;
					attachmentInAllList = viewModel.SelectedItem.Equals("All");

					if (viewModel.SelectedItem.Equals("All"))
					{
						messagelistfileurl = viewModel.MessagesList[Position].file_url;

						if (viewModel.MessagesList[Position].file_url != null)
						{
							if (Utility.isPermissionGranted(mainActivity, Manifest.Permission.WriteExternalStorage))
								loadurlfrommessgaelist(attachmentInAllList, messagelistfileurl, messagebuyselllistfileurl, passedView);
							else
								Utility.requestPermission(mainActivity, 3, Manifest.Permission.WriteExternalStorage, false);
						}
					}
					else
					{
						messagebuyselllistfileurl = viewModel.MessagesBuySellList[Position].file_url;

						if (viewModel.MessagesBuySellList[Position].file_url != null)
						{
							if (Utility.isPermissionGranted(mainActivity, Manifest.Permission.WriteExternalStorage))
								loadurlfrommessgaelist(attachmentInAllList, messagelistfileurl, messagebuyselllistfileurl, passedView);
							else
								Utility.requestPermission(mainActivity, 3, Manifest.Permission.WriteExternalStorage, false);
						}
					}
				}
			}

			/// <summary>
			/// Holds file rows from other users. A tap starts the same attachment download.
			/// </summary>
			public class FileLeftHolder : MvxRecyclerViewHolder, View.IOnClickListener
			{
				public readonly ChatroomViewModel viewModel;
				public ImageView extension_file_left;
				public FrameLayout file_left_pp_text_frame;
				public CustomTextView file_left_pp_text;
				public ImageView file_left_pp_image;

				public FileLeftHolder(View itemView, IMvxAndroidBindingContext context, ChatroomViewModel viewModel) : base(itemView, context)
				{
					this.viewModel = viewModel;
					extension_file_left = itemView.FindViewById<ImageView>(Resource.Id.extension_file_left);
					file_left_pp_text_frame = itemView.FindViewById<FrameLayout>(Resource.Id.file_left_pp_text_frame);
					file_left_pp_text = itemView.FindViewById<CustomTextView>(Resource.Id.file_left_pp_text);
					file_left_pp_image = itemView.FindViewById<ImageView>(Resource.Id.file_left_pp_image);
					itemView.SetOnClickListener(this);
				}

				/// <summary>
				/// passedView was just set to v, so passing v in the BuySell branch refers to the
				/// same view.
				/// </summary>
				public void OnClick(View v)
				{
					viewModel.IsNeedToDisconnect = false;
					passedView = v;
					attachmentInAllList = viewModel.SelectedItem.Equals("All");

					if (viewModel.SelectedItem.Equals("All"))
					{
						if (viewModel.MessagesList[Position].file_url != null)
						{
							messagelistfileurl = viewModel.MessagesList[Position].file_url;
							if (Utility.isPermissionGranted(mainActivity, Manifest.Permission.WriteExternalStorage))
								loadurlfrommessgaelist(attachmentInAllList, messagelistfileurl, messagebuyselllistfileurl, passedView);
							else
								Utility.requestPermission(mainActivity, 3, Manifest.Permission.WriteExternalStorage, false);
						}
					}
					else
					{
						if (viewModel.MessagesBuySellList[Position].file_url != null)
						{
							messagebuyselllistfileurl = viewModel.MessagesBuySellList[Position].file_url;
							if (Utility.isPermissionGranted(mainActivity, Manifest.Permission.WriteExternalStorage))
								loadurlfrommessgaelist(attachmentInAllList, messagelistfileurl, messagebuyselllistfileurl, v);
							else
								Utility.requestPermission(mainActivity, 3, Manifest.Permission.WriteExternalStorage, false);
						}
					}
				}
			}

			/// <summary>
			/// Holds the user's own text row. It has no click handling, and OnBindViewHolder sets
			/// its avatar and decoded text.
			/// </summary>
			public class SenderHolder : MvxRecyclerViewHolder
			{
				public readonly ChatroomViewModel viewModel;
				public CustomTextView tv_sender_text_mes;
				public FrameLayout sender_right_pp_text_frame;
				public CustomTextView sender_right_pp_text;
				public ImageView sender_right_pp_image;

				public SenderHolder(View itemView, IMvxAndroidBindingContext context, ChatroomViewModel viewModel) : base(itemView, context)
				{
					this.viewModel = viewModel;
					tv_sender_text_mes = itemView.FindViewById<CustomTextView>(Resource.Id.tv_sender_text_mes);
					sender_right_pp_text_frame = itemView.FindViewById<FrameLayout>(Resource.Id.sender_right_pp_text_frame);
					sender_right_pp_text = itemView.FindViewById<CustomTextView>(Resource.Id.sender_right_pp_text);
					sender_right_pp_image = itemView.FindViewById<ImageView>(Resource.Id.sender_right_pp_image);
				}
			}

			/// <summary>
			/// Holds text rows from other users, bound in the same way as SenderHolder.
			/// </summary>
			public class ReceiverHolder : MvxRecyclerViewHolder
			{
				public readonly ChatroomViewModel viewModel;
				public CustomTextView tv_receiver_text_mes;
				public FrameLayout reciver_left_pp_text_frame;
				public CustomTextView reciver_left_pp_text;
				public ImageView reciver_left_pp_image;

				public ReceiverHolder(View itemView, IMvxAndroidBindingContext context, ChatroomViewModel viewModel) : base(itemView, context)
				{
					this.viewModel = viewModel;
					tv_receiver_text_mes = itemView.FindViewById<CustomTextView>(Resource.Id.tv_receiver_text_mes);
					reciver_left_pp_text_frame = itemView.FindViewById<FrameLayout>(Resource.Id.reciver_left_pp_text_frame);
					reciver_left_pp_text = itemView.FindViewById<CustomTextView>(Resource.Id.reciver_left_pp_text);
					reciver_left_pp_image = itemView.FindViewById<ImageView>(Resource.Id.reciver_left_pp_image);
				}
			}


		}

		/// <summary>
		/// Loads earlier messages when the list reaches its top. On each scroll event, a first
		/// visible row of 0 triggers LoadEarlierMessageCommand. The view model's isLoading and
		/// isLoadedAllMessages flags stop repeated requests while the list stays at the top or when
		/// nothing older is left.
		/// </summary>
		public class XamarinRecyclerViewOnScrollListener : RecyclerView.OnScrollListener
		{
			LinearLayoutManager LayoutManager;
			ChatroomViewModel viewModel;

			public XamarinRecyclerViewOnScrollListener(LinearLayoutManager layoutManager, ChatroomViewModel viewModel)
			{
				LayoutManager = layoutManager;
				this.viewModel = viewModel;
			}

			public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
			{
				base.OnScrolled(recyclerView, dx, dy);
				// The value is read from the same layout manager the list uses, so it refers to
				// the rows actually on screen.
				int currentFirstVisible = LayoutManager.FindFirstVisibleItemPosition();
				Console.WriteLine("", "currentFirstVisible" + currentFirstVisible);
				Console.WriteLine("", "attachmentInAllList" + attachmentInAllList.ToString());

				if (currentFirstVisible == 0)
				{
					if (!viewModel.isLoading && !viewModel.isLoadedAllMessages)
					{
						viewModel.LoadEarlierMessageCommand.Execute(null);
						newmessageonscroll = true;
					}
				}
				// Recorded after the check, so the shared static field always holds the latest
				// scroll position.
				firstVisibleInListview = currentFirstVisible;
			}
		}

		/// <summary>
		/// Restores the lock from the selected filter and then handles the socket on the main
		/// thread. In the normal case the socket dropped by OnPause is reconnected. When returning
		/// from a picker or buy/sell screen, a pending buy/sell object with a currency pair is
		/// sent, and otherwise the list is reloaded by hand.
		/// </summary>
		public override void OnResume()
		{
			base.OnResume();
			{
				try
				{
					Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(() =>
					{
						if (ViewModel.SelectedItem.Equals("All"))
						{
							manageBuySell = false;
						}
						else
						{
							manageBuySell = true;
						}
						Log.Debug("Checked On Resume Value", "OnResume Called");
						// IsNeedToConnectSocket is true only when OnPause actually disconnected,
						// so a socket kept open is not connected twice.
						if (ViewModel.IsNeedToDisconnect == true)
						{
							if (ViewModel.IsNeedToConnectSocket)
								ViewModel.SocketConnectionCommand.Execute(null);
						}
						else
						{
							// A buy/sell object that carries a currency pair means the buy/sell
							// screen returned data to send.
							if (ChatroomViewModel.buySellObj != null && ChatroomViewModel.buySellObj.currency_pair != null)
							{
								ViewModel.BuySellSendMessageCommand.Execute(null);
							}
							else
							{
								ManuallyReloadData();
							}

						}
					});
				}
				catch (Exception e) { Log.Debug("Crash On Resume", e.ToString()); }
			}
		}

		/// <summary>
		/// Restores the default disconnect-on-pause behavior, refreshes the bottom bar, and rebinds
		/// the list of the current filter. An empty list is replaced by the "no record" label.
		/// </summary>
		void ManuallyReloadData()
		{
			ViewModel.IsNeedToDisconnect = true;
			setBottomView();
			if (ViewModel.SelectedItem.Equals("All"))
			{
				if (ViewModel.MessagesList.Count != 0)
				{
					recyclerView.Visibility = ViewStates.Visible;
					noRecordFoundBuySell.Visibility = ViewStates.Gone;
					recyclerView.ItemsSource = ViewModel.MessagesList;
					adapter.NotifyDataSetChanged();
				}
				else
				{
					recyclerView.Visibility = ViewStates.Gone;
					noRecordFoundBuySell.Visibility = ViewStates.Visible;
				}
			}

			else
			{
				if (ViewModel.MessagesBuySellList.Count != 0)
				{
					recyclerView.Visibility = ViewStates.Visible;
					noRecordFoundBuySell.Visibility = ViewStates.Gone;
					recyclerView.ItemsSource = ViewModel.MessagesBuySellList;
					adapter.NotifyDataSetChanged();
				}
				else
				{
					recyclerView.Visibility = ViewStates.Gone;
					noRecordFoundBuySell.Visibility = ViewStates.Visible;
				}
			}
		}



		#region Socket Methods or Callback

		/// <summary>
		/// Invoked by the view model when socket data arrives. It rebinds the current filter's list
		/// and then scrolls. A page load (isNewMessage false) goes to index Count - skip - 1 when
		/// isNeedToScroll is set, otherwise to the last row. For example, with Count 40 and skip 20
		/// it goes to index 19. A new message scrolls only when the user was at the old last row.
		/// </summary>
		public void onReloadData(bool isNeedToScroll, bool isNewMessage)
		{
			setBottomView();
			LinearLayoutManager layoutManager = (LinearLayoutManager)recyclerView.GetLayoutManager();
			// Positions are read before NotifyDataSetChanged, so they describe the layout from
			// before the new data.
			int lastCompletelyVisibleItemPosition = layoutManager.FindLastCompletelyVisibleItemPosition();

			int lastVisibleItemPosition = layoutManager.FindLastVisibleItemPosition();


			if (ViewModel.SelectedItem.Equals("All"))
			{
				if (ViewModel.MessagesList.Count != 0)
				{
					recyclerView.Visibility = ViewStates.Visible;
					noRecordFoundBuySell.Visibility = ViewStates.Gone;
					recyclerView.ItemsSource = ViewModel.MessagesList;

					adapter.NotifyDataSetChanged();
					if (!isNewMessage)
					{
						if (isNeedToScroll)
						{
							recyclerView.ScrollToPosition(ViewModel.MessagesList.Count - ViewModel.skip - 1);
						}
						else
							recyclerView.ScrollToPosition(ViewModel.MessagesList.Count - 1);
					}
					else
					{
						// After one message is appended, the old last index is Count - 2. For
						// example, with 11 rows, a fully visible index 9 means the user was at the
						// bottom, and the list follows to index 10.
						if (lastCompletelyVisibleItemPosition == ViewModel.MessagesList.Count - 2)
						{
							if (isNeedToScroll)
							{
								recyclerView.ScrollToPosition(ViewModel.MessagesList.Count - ViewModel.skip - 1);
							}
							else
								recyclerView.ScrollToPosition(ViewModel.MessagesList.Count - 1);
						}
					}
				}
				else
				{
					recyclerView.Visibility = ViewStates.Gone;
					noRecordFoundBuySell.Visibility = ViewStates.Visible;
				}
			}
			else
			{
				if (ViewModel.MessagesBuySellList.Count != 0)
				{
					recyclerView.Visibility = ViewStates.Visible;
					noRecordFoundBuySell.Visibility = ViewStates.Gone;
					recyclerView.ItemsSource = ViewModel.MessagesBuySellList;
					adapter.NotifyDataSetChanged();
					if (!isNewMessage)
					{
						if (isNeedToScroll)
						{
							// The buy/sell list uses its own buySellSkip counter in the same
							// formula.
							recyclerView.ScrollToPosition(ViewModel.MessagesBuySellList.Count - ViewModel.buySellSkip - 1);
						}
						else
							recyclerView.ScrollToPosition(ViewModel.MessagesBuySellList.Count - 1);
					}
					else
					{
						// This filter compares the last visible row, which may be only partly
						// visible, while "All" requires it to be fully visible.
						if (lastVisibleItemPosition == ViewModel.MessagesBuySellList.Count - 2)
						{

							if (isNeedToScroll)
							{
								recyclerView.ScrollToPosition(ViewModel.MessagesBuySellList.Count - ViewModel.buySellSkip - 1);
							}
							else
								recyclerView.ScrollToPosition(ViewModel.MessagesBuySellList.Count - 1);

						}
					}
				}
				else
				{
					recyclerView.Visibility = ViewStates.Gone;
					noRecordFoundBuySell.Visibility = ViewStates.Visible;

				}
			}
		}

		/// <summary>
		/// When IsNeedToDisconnect is true, it disconnects the socket and flags it for reconnection
		/// in OnResume. Otherwise a picker or buy/sell screen is open, the socket stays connected,
		/// and no reconnection is requested.
		/// </summary>
		public override void OnPause()
		{
			base.OnPause();
			Log.Debug("Checked On Pause Value1", "ONPauese Called" + ViewModel.IsNeedToDisconnect);

			try
			{
				Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(() =>
				{
					if (ViewModel.IsNeedToDisconnect)
					{
						ViewModel.IsNeedToConnectSocket = true;
						if (ViewModel.socket != null)
						{
							ViewModel.socket.Disconnect();
						}
					}
					else
					{
						ViewModel.IsNeedToConnectSocket = false;
					}
				});
				Log.Debug("Checked On Pause Value2", "ONPauese Called" + ViewModel.IsNeedToDisconnect);

			}
			catch (Exception e) { Log.Debug("Crash Pause", e.ToString()); }

		}


		public override void OnDestroy()
		{
			base.OnDestroy();

		}

		/// <summary>
		/// Disconnects regardless of IsNeedToDisconnect when the fragment leaves its activity, so
		/// no socket stays open once the screen is gone.
		/// </summary>
		public override void OnDetach()
		{
			base.OnDetach();

			if (ViewModel.socket != null)
			{
				ViewModel.socket.Disconnect();
			}
		}

		#endregion


	}

}
