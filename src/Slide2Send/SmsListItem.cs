using Microsoft.WindowsMobile.PocketOutlook;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Text;

namespace Slide2Send
{
    public delegate void FormClose();

    /// <summary>
    /// A list entry combines the message, its contact, an image and the phone number.
    /// </summary>
    public interface ISmsListItem
    {
        MySmsMessage Smsmessage { get; }

        Contact Contact { get; }

        Image Image { get; }

        string Phonenumber { get; }


    }
}
