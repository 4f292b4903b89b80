/*
 * Stores and reads strings and booleans in the app's default shared preferences for ISharedPref
 * callers. The preferences object is fetched once per helper instance from the activity that is
 * current at construction. Writes use Apply, which updates memory at once and saves in the
 * background. Reads return a default when the key is absent.
 */
using System;
using Android.Content;
using Android.Preferences;
using Android.Support.V4.Content;
using Plugin.CurrentActivity;
using QuanoDor.Interfaces;

namespace QuanoDor.Droid.Helpers
{
	public class SharedPrefHelper: ISharedPref
	{
        private readonly ISharedPreferences _sharedPreferences = PreferenceManager.GetDefaultSharedPreferences(CrossCurrentActivity.Current.Activity);
        public void PutString(string key, string value)
        {


            var editor = _sharedPreferences.Edit();
            editor.PutString(key, value);
            editor.Apply();
        }

        public string GetString(string key)
        {
            // An absent key gives the empty default instead of null.
            return _sharedPreferences.GetString(key, "");

           

        }

        public void PutBool(string key, bool value)
        {


            var editor = _sharedPreferences.Edit();
            editor.PutBoolean(key, value);
            editor.Apply();
        }

        public bool GetBool(string key)
        {
            // An absent key reads as false; use IsContains to tell it apart from a stored false.
            return _sharedPreferences.GetBoolean(key, false);
        }

        public bool IsContains(string key)
        {
            return _sharedPreferences.Contains(key);
        }
    }
}
