namespace QuanoDor.Interfaces
{
    /// <summary>
    /// Told by the chat room's view model that its message lists or statuses changed.
    /// isNeedToScroll: earlier messages were loaded; isNewMessage: a message from someone else arrived.
    /// </summary>
    public interface SocketCallbackInterface
    {
        void onReloadData(bool isNeedToScroll, bool isNewMessage);
    }
}
