/*
 * Shared string constants: preference keys for login state, profile and stored credentials, keys
 * for tracking version prompts, validation messages and an email pattern. UserTypeKey and UserType
 * hold the same text, so both name one stored entry.
 */
namespace QuanoDor.Helpers
{
    public class Constants
    {
        public const string IsLoginKey = "IsLoginKey";
        public const string UserProfileKey = "UserProfileData";
        public const string UserTypeKey = "UserType";

        public const string UserName = "UserName";
        public const string Password = "Password";
        public const string UserType = "UserType";
        public const string DeviceId = "DeviceId";

        /// <summary>
        /// The value is the key "IsDialogDisplay", not a version text, so reads through VersionName
        /// use that key.
        /// </summary>
        public const string VersionName = "IsDialogDisplay";
        public const string SharedPreferenceVersion = "SharedPreferenceVersion";
        public const string SharedPreferenceVersionIOS = "SharedPreferenceVersionIOS";

        public const string BlankUserNameMsg = "Username cannot be blank.";
        public const string BlankPasswordMsg = "Password cannot be blank.";
        public const string BlankEmailMsg = "Username / Email ID cannot be blank.";
        public const string InvalidEmailMsg = "Enter valid email address.";
        public const string InvalidFileMsg = "Selected file format not supported.";
        public const string BuySellBlankStartPriceMsg = "Start Price is required.";
        public const string BuySellBlankEndPriceMsg = "End Price is required.";
        public const string BuySellInvalidStartPriceMsg = "Start price cannot be more than 200.";
        public const string BuySellInvalidEndPriceMsg = "End price cannot be more than 200.";
        public const string BuySellBlankMessageTextMsg = "Message is required.";

        /// <summary>
        /// This is the same pattern Utility.IsValidEmail builds inline: one or more dotted suffixes
        /// of two or three word characters after the domain.
        /// </summary>
        public const string EmailRegex = "^([\\w\\.\\-]+)@([\\w\\-]+)((\\.(\\w){2,3})+)$";

    }
}
