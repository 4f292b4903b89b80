namespace QuanoDor.Interfaces
{
    /// <summary>
    /// Told by LoginHelper when a sign-in that did not start on the login screen may go on to the
    /// mentor list.
    /// </summary>
    public interface ILoginReponse
    {
        void callMentorList();
    }
}
