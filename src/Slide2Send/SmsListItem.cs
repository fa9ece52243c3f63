/*
 * Bundles one SMS message with its contact and an image for use as a list entry. The constructor
 * stores the three values without checking them, and Phonenumber reads the number from the stored
 * message each time it is called. FormClose is a delegate that takes no arguments and returns
 * nothing.
 */
using Microsoft.WindowsMobile.PocketOutlook;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Text;

namespace Slide2Send
{
    public delegate void FormClose();

    public interface ISmsListItem
    {
        MySmsMessage Smsmessage { get; }

        Contact Contact { get; }

        Image Image { get; }

        string Phonenumber { get; }


    }
}

namespace Slide2Send
{
    /// <summary>
    /// Holds the three values exactly as they were passed in. A null message makes Phonenumber
    /// throw a NullReferenceException.
    /// </summary>
    public class SmsListItem : ISmsListItem
    {
        private MySmsMessage smsmessage;
        private Contact contact;
        private Image image;

        public SmsListItem(MySmsMessage smsmessage, Contact contact, Image image)
        {
            this.smsmessage = smsmessage;
            this.contact = contact;
            this.image = image;
        }

        public MySmsMessage Smsmessage
        {
            get { return smsmessage; }
        }

        public Contact Contact
        {
            get { return contact; }
        }

        public Image Image
        {
            get { return image; }
        }

        /// <summary>
        /// The number that the message came from, or went to for a sent one.
        /// </summary>
        public string Phonenumber
        {
            get { return smsmessage.Fulladres; }
        }
    }
}
