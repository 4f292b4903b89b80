/*
 * Event data carrying a picked file's bytes and, optionally, its name and path. Each constructor
 * chains to the shorter one, so any property not passed stays null.
 */
using System;

namespace QuanoDor.Helpers
{
    public class FilePickerEventArgs : EventArgs
    {
        public FilePickerEventArgs()
        {
        }

        public FilePickerEventArgs(byte[] fileByte)
        {
            FileByte = fileByte;
        }

        public FilePickerEventArgs(byte[] fileByte, string fileName)
            : this(fileByte)
        {
            FileName = fileName;
        }

        public FilePickerEventArgs(byte[] fileByte, string fileName, string filePath)
            : this(fileByte, fileName)
        {
            FilePath = filePath;
        }

        public byte[] FileByte { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
    }
}
