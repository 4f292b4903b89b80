 /*
  * Backs a form for composing a buy/sell alert: a currency pair from a fixed list, Buy or Sell,
  * start and end price, a message and an optional uploaded image. Nothing is returned.
  * SubmitClicked writes a new Buysell into the static ChatroomViewModel.buySellObj and closes this
  * view model, and CancelClicked leaves an empty Buysell there instead. The image must be uploaded
  * before submitting: UploadImageMethod sends the picked file, and OnSuccess stores the returned
  * path in FileURL, which SubmitClicked copies into the Buysell.
  */
 using System;
using System.Collections.Generic;
using System.Globalization;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuanoDor.Helpers;
using QuanoDor.Interfaces;
using QuanoDor.Models;
using QuanoDor.WebServices;
using MvvmCross.Platform;
using Acr.UserDialogs;
using Android.App;
using Android.Content.PM;
using Android.Content;
using Android.Net;

namespace QuanoDor.ViewModels
{
    public class BuySellViewModel : MvxViewModel, IResponseListener
    {
        IMvxNavigationService _navigationService;
        /// <summary>
        /// This tag is sent with the upload and compared, ignoring case, in OnSuccess.
        /// </summary>
        const string UploadFileService = "UploadFileService";
        public MvxCommand CancelClickCommand { get; set; }
        public MvxCommand SubmitClickCommand { get; set; }
        public MvxCommand UploadImage { get; set; }

        public string StartPrice { get; set; }
        public string EndPrice { get; set; }
        public string MessageBuySell { get; set; }
        public string FileURL { get; set; }
        /// <summary>
        /// FileName is kept between the upload request and its reply so OnSuccess can show it on
        /// the button.
        /// </summary>
        string FileName { get; set; }

        private string _selectedItem;
        /// <summary>
        /// The chosen currency pair. Non-empty values are trimmed, while null or empty values are
        /// stored unchanged.
        /// </summary>
        public string SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    value = value.Trim();
                }
                _selectedItem = value;
                RaisePropertyChanged(() => SelectedItem);
            }
        }

        private string _selectedItemBuySell;
        /// <summary>
        /// This value is trimmed the same way as SelectedItem.
        /// </summary>
        public string SelectedItemBuySell
        {
            get
            {
                return _selectedItemBuySell;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    value = value.Trim();
                }
                _selectedItemBuySell = value;
                RaisePropertyChanged(() => SelectedItemBuySell);
            }
        }

        private bool _isImgUploaded = false;
        /// <summary>
        /// Setting this also sets IsDeleteIcHidden to the opposite value and the button text to
        /// "Image Uploaded" or "Upload Image". OnSuccess sets this to true and only then writes the
        /// file name, so the name is what stays on the button.
        /// </summary>
        public bool IsImgUploaded
        {
            get
            {
                return _isImgUploaded;
            }
            set
            {
                _isImgUploaded = value;
                IsDeleteIcHidden = !value;
                UploadImgBtnText = value ? "Image Uploaded" : "Upload Image";
                RaisePropertyChanged(() => IsImgUploaded);
                RaisePropertyChanged(() => IsDeleteIcHidden);
            }
        }
        private string _uploadImgBtnText;

        public string UploadImgBtnText
        {
            get
            {
                return _uploadImgBtnText;
            }
            set
            {
                _uploadImgBtnText = value;
                RaisePropertyChanged(() => UploadImgBtnText);
            }
        }

        public bool _isDeleteIcHidden = false;
        public bool IsDeleteIcHidden
        {
            get
            {
                return _isDeleteIcHidden;
            }
            set
            {
                _isDeleteIcHidden = value;
                RaisePropertyChanged(() => IsDeleteIcHidden);
            }
        }

        /// <summary>
        /// These 39 pairs are offered for selection. The setter lets a caller replace the list and
        /// notifies the binding.
        /// </summary>
        private List<string> _currencyPairs = new List<string> { "AUD/CAD","AUD/CHF","AUD/JPY","AUD/NZD","AUD/USD","CAD/CHF","CAD/JPY","CHF/JPY","EUR/AUD","EUR/CAD","EUR/CHF","EUR/GBP"
        ,"EUR/JPY","EUR/NOK","EUR/NZD","EUR/SEK","EUR/TRY","EUR/USD","GBP/AUD","GBP/CAD","GBP/CHF","GBP/JPY","GBP/NZD"
        ,"GBP/USD","NZD/CAD","NZD/CHF","NZD/JPY","NZD/USD","TRY/JPY","USD/CAD","USD/CHF","USD/CNH","USD/JPY","USD/MXN","USD/NOK","USD/SEK"
        ,"USD/TRY","USD/ZAR","ZAR/JPY" };

        public List<string> CurrencyPairs
        {
            get
            {
                return _currencyPairs;
            }
            set
            {
                _currencyPairs = value;
                RaisePropertyChanged(() => CurrencyPairs);

            }
        }

        private List<string> _buySell = new List<string> { "Buy", "Sell" };

        public List<string> BuySell
        {
            get
            {
                return _buySell;
            }
            set
            {
                _buySell = value;
                RaisePropertyChanged(() => BuySell);

            }
        }
        public BuySellViewModel(IMvxNavigationService navigationService)
        {

            _navigationService = navigationService;
            CancelClickCommand = new MvxCommand(this.CancelClicked);
            SubmitClickCommand = new MvxCommand(this.SubmitClicked);
            UploadImage = new MvxCommand(this.UploadImageMethod);
            UploadImgBtnText = "Upload Image";
            // The delete icon starts hidden and appears only after an upload succeeds.
            IsDeleteIcHidden = true;
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            base.InitFromBundle(parameters);
        }

        private void CancelClicked()
        {
            // On cancel the shared field holds an empty Buysell, not null. The reset below runs
            // after Close, on this same instance.
            ChatroomViewModel.buySellObj = new Buysell();
            _navigationService.Close(this);
            IsImgUploaded = false;
            UploadImgBtnText = "Upload Image";
            IsDeleteIcHidden = true;
            FileName = "";
        }

        private void SubmitClicked()
        {
            if (IsValidated())
            {
                // A new object replaces the shared one, so fields from an earlier alert do not
                // carry over. image is null if no upload has succeeded on this instance, or after
                // a delete.
                ChatroomViewModel.buySellObj = new Buysell();
                ChatroomViewModel.buySellObj.buy_sell = SelectedItemBuySell;
                ChatroomViewModel.buySellObj.start_price = StartPrice;
                ChatroomViewModel.buySellObj.end_price = EndPrice;
                ChatroomViewModel.buySellObj.message = MessageBuySell;
                ChatroomViewModel.buySellObj.currency_pair = SelectedItem;
                ChatroomViewModel.buySellObj.image = FileURL;
                _navigationService.Close(this);
                IsImgUploaded = false;
                UploadImgBtnText = "Upload Image";
                IsDeleteIcHidden = true;
            }
        }



        /// <summary>
        /// One command does two things: with an image uploaded it offers to delete it, and
        /// otherwise it picks one and uploads it.
        /// </summary>
        private async void UploadImageMethod()
        {
            if (IsImgUploaded)
            {
                bool itemSelected = await Mvx.Resolve<IUserDialogs>().ConfirmAsync("Are you sure you want to delete image ?", "Alert", "Yes", "No");
                if (itemSelected)
                {
                    // Deleting only clears local state, and no request is sent.
                    IsImgUploaded = false;
                    FileURL = null;
                }
            }
            else
            {
                var imageData = await Mvx.Resolve<IImgPicker>().GetImageStreamAsync();
                // A null result does nothing. Otherwise Item1 is the image data and Item2 its
                // name.
                if (imageData != null)
                {
                    FileName = imageData.Item2;
                    CallWebService objWebService = new CallWebService();
                    objWebService.SetResponseLisener(this);
                    var requestObject = RequestParameter.SocektUploadFile(imageData.Item1, imageData.Item2, true);
                    objWebService.WsCallPostSocket(requestObject, "/user/file-upload", UploadFileService, true, true);
                }
            }
        }

        public void OnSuccess(JObject jObj, string serviceName)
        {
            // Any other service name, or any code other than 200, is ignored and leaves the button
            // as it was.
            if (serviceName.Equals(UploadFileService, StringComparison.InvariantCultureIgnoreCase) && (int)jObj["code"] == 200)
            {
                FileURL = (string)jObj["uploadDir"];
                IsImgUploaded = true;
                UploadImgBtnText = FileName;
            }
        }

        /// <summary>
        /// Checks run in order and only the first failure is shown. Prices are only capped at 200.
        /// An end price below the start price, a negative price, an empty currency pair or an empty
        /// side all pass. A price that is no plain number ('.' as its decimal point) gets the over-200 message.
        /// </summary>
        private bool IsValidated()
        {
            ISnackbar snackbar = Mvx.Resolve<ISnackbar>();
            // IsNullOrWhiteSpace treats a value of only spaces as blank.
            if (string.IsNullOrWhiteSpace(StartPrice))
            {
                snackbar.Show("Start Price is required.");
            }
            else if (string.IsNullOrWhiteSpace(EndPrice))
            {
                snackbar.Show("End Price is required.");
            }
            else if (!Double.TryParse(StartPrice, NumberStyles.Float, CultureInfo.InvariantCulture, out double startPrice) || startPrice > 200)
            {
                snackbar.Show("Start price cannot be more than 200.");
            }
            else if (!Double.TryParse(EndPrice, NumberStyles.Float, CultureInfo.InvariantCulture, out double endPrice) || endPrice > 200)
            {
                snackbar.Show("End price cannot be more than 200.");
            }
            else if (string.IsNullOrWhiteSpace(MessageBuySell))
            {
                snackbar.Show("Message is required.");
            }
            else
                return true;
            return false;
        }
    }
}
