namespace QuanoDor.Interfaces
{
    /// <summary>
    /// The "Loading..." indicator shown while a web call runs.
    /// </summary>
    public interface IProgressDialogue
    {
        void Show();
        void Dismiss();
    }
}
