using System.Drawing;
using Microsoft.WindowsMobile.PocketOutlook;

namespace Slide2Send
{
    /// <summary>
    /// Whom a message is from or for: a contact with its picture, or only the sender's text,
    /// which is then both name and number.
    /// </summary>
    public class MySmsContact
    {
        private string name;
        private string number;
        private Image image;

        public MySmsContact(Contact contact, Image image)
        {
            this.name = contact.FileAs;
            this.number = contact.MobileTelephoneNumber;
            this.image = image;
        }

        public MySmsContact(string sender)
        {
            this.name = sender;
            this.number = sender;
        }

        public string Name
        {
            get { return name; }
        }

        public string Number
        {
            get { return number; }
        }

        public Image Image
        {
            get { return image; }
        }
    }
}
