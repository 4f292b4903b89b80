namespace QuanoDor.ViewModels
{
    /// <summary>
    /// Releases what it holds when its view is gone for good.
    /// </summary>
    public interface IKillable
    {
        void KillMe();
    }
}
