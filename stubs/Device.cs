// Stand-in for the phone itself: the folder of plain text files that holds its SMS store and
// contacts. SLIDE2SEND_DEVICE names it; by default it is the sample folder "device" beside the exe.
using System;
using System.IO;

namespace MAPIdotnet
{
    internal static class Device
    {
        public static string Directory
        {
            get
            {
                return Environment.GetEnvironmentVariable("SLIDE2SEND_DEVICE")
                    ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "device");
            }
        }
    }
}

// Imported by the program's forms; the phone's form and status helpers are not used.
namespace Microsoft.WindowsMobile.Forms
{
    internal static class Unused
    {
    }
}

namespace Microsoft.WindowsMobile.Status
{
    internal static class Unused
    {
    }
}
