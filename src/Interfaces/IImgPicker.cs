using System;
using System.IO;
using System.Threading.Tasks;

namespace QuanoDor.Interfaces
{
    /// <summary>
    /// Lets the user pick a picture. The task gives its stream and file name, or null when nothing
    /// was picked.
    /// </summary>
    public interface IImgPicker
    {
        Task<Tuple<Stream, string>> GetImageStreamAsync();
    }
}
