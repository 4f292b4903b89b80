using System;

namespace Example
{
    /// <summary>
    /// The host's part: hands the app to the device stand-in, which launches its MainLauncher
    /// activity and takes commands from standard input. The argument is the device's data folder.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Device.Phone.RunConsole(typeof(QuanoDor.App).Assembly, args.Length > 0 ? args[0] : "device-data", Console.In, Console.Out);
        }
    }
}
