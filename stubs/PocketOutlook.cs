// Stand-in for the phone's contacts and SMS sending (Pocket Outlook). Contacts are the lines of
// the device folder's file "contacts": "FileAs|mobile number|picture file (optional)".
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using MAPIdotnet;

namespace Microsoft.WindowsMobile.PocketOutlook
{
    public class PocketOutlookException : Exception
    {
        public PocketOutlookException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    public class OutlookSession
    {
        public ContactFolder Contacts
        {
            get { return new ContactFolder(); }
        }
    }

    public class ContactFolder
    {
        private readonly ContactCollection items;

        internal ContactFolder()
        {
            List<Contact> contacts = new List<Contact>();
            string file = Path.Combine(Device.Directory, "contacts");
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] f = line.Split('|');
                    if (f.Length >= 2) contacts.Add(new Contact(f[0], f[1], f.Length > 2 && f[2].Length > 0 ? Path.Combine(Device.Directory, f[2]) : null));
                }
            }
            items = new ContactCollection(contacts);
        }

        public ContactCollection Items
        {
            get { return items; }
        }
    }

    public class ContactCollection : ReadOnlyCollection<Contact>
    {
        internal ContactCollection(IList<Contact> contacts) : base(contacts)
        {
        }

        /// <summary>
        /// The index of the first contact whose property equals value, or -1.
        /// </summary>
        public int Find(PropertyDescriptor property, object value)
        {
            for (int i = 0; i < Count; i++)
            {
                if (Equals(property.GetValue(this[i]), value)) return i;
            }
            return -1;
        }
    }

    public class Contact
    {
        private readonly string fileAs;
        private readonly string mobileTelephoneNumber;
        private readonly string pictureFile;
        private Image picture;

        internal Contact(string fileAs, string mobileTelephoneNumber, string pictureFile)
        {
            this.fileAs = fileAs;
            this.mobileTelephoneNumber = mobileTelephoneNumber;
            this.pictureFile = pictureFile;
        }

        public string FileAs
        {
            get { return fileAs; }
        }

        public string MobileTelephoneNumber
        {
            get { return mobileTelephoneNumber; }
        }

        /// <summary>
        /// The contact's picture, or null; a picture file that can't be read throws.
        /// </summary>
        public Image Picture
        {
            get
            {
                if (picture == null && pictureFile != null)
                {
                    try
                    {
                        picture = new Bitmap(pictureFile);
                    }
                    catch (Exception e)
                    {
                        throw new PocketOutlookException("Picture of " + fileAs + " can't be read", e);
                    }
                }
                return picture;
            }
        }
    }

    public class SmsMessage
    {
        private readonly string to;
        private readonly string body;

        public SmsMessage(string to, string body)
        {
            this.to = to;
            this.body = body;
        }

        /// <summary>
        /// Puts the message into Sent Items, shown under the contact's name where the number is a
        /// contact's, and raises the store's moved event.
        /// </summary>
        public void Send()
        {
            ContactCollection contacts = new ContactFolder().Items;
            int i = contacts.Find(TypeDescriptor.GetProperties(typeof(Contact))["MobileTelephoneNumber"], to);
            string name = i >= 0 ? contacts[i].FileAs : to;
            // Unlike Pocket Outlook, whose Send hands the message to the phone for transmission,
            // this stub transmits nothing. It only records the message, flagged Unsent and FromMe,
            // after reading the contacts file anew on every call.
            SmsStore.Current.Add("Sent Items", EMessageFlags.Unsent | EMessageFlags.FromMe, new SmsAddress(name, to), body, EEventMask.fnevObjectMoved);
        }
    }
}
