namespace QuanoDor.Interfaces
{
    /// <summary>
    /// A plain alert, with or without two buttons.
    /// </summary>
    public interface IAlertDialogue
    {
        void Show(string title, string message);
        void Show(string title, string message, string okBtnText, string cancelBtntext);
    }
}
