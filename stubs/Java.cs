// Stand-in for the Java side of Xamarin.Android (Java.Lang, Java.IO): the members the app calls.
namespace Java.Lang
{
    /// <summary>Base of the objects handed to Android (listeners, transformations, spans).</summary>
    public class Object
    {
    }

    public interface ICharSequence
    {
        int Length();
    }
}

namespace Java.IO
{
    public class File
    {
        public File(string path)
        {
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public string AbsolutePath { get; }
    }
}
