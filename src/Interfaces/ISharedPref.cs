namespace QuanoDor.Interfaces
{
    /// <summary>
    /// Key-value store that survives a restart. A missing key reads as "" or false; IsContains
    /// tells a missing key from a stored default.
    /// </summary>
    public interface ISharedPref
    {
        void PutString(string key, string value);
        string GetString(string key);
        void PutBool(string key, bool value);
        bool GetBool(string key);
        bool IsContains(string key);
    }
}
