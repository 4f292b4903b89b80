using System.Collections.Generic;
using MvvmCross.Core.ViewModels;

namespace QuanoDor.ViewModels
{
    /// <summary>
    /// A file already downloaded, given by its path and name.
    /// </summary>
    public class DownloadedFileViewModel : MvxViewModel<Dictionary<string, string>>
    {
        public string FilePath { get; set; }
        public string FileName { get; set; }

        public override void Prepare(Dictionary<string, string> parameter)
        {
            FilePath = parameter["filePath"];
            FileName = parameter["fileName"];
        }
    }
}
