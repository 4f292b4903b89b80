namespace QuanoDor.ViewModels
{
    /// <summary>
    /// Told when its view is shown or hidden.
    /// </summary>
    public interface IVisible
    {
        void IsVisible(bool isVisible);
    }
}
