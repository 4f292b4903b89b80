namespace QuanoDor.Interfaces
{
    /// <summary>
    /// Shows a short message at the bottom of the current screen.
    /// </summary>
    public interface ISnackbar
    {
        void Show(string msg);
    }
}
