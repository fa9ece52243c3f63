// Stand-in for the phone's SMS store (the MAPIdotnet library over the device's message store).
// The store is the folder of plain text files that Device names: one file per SMS folder, a line
// a message ("flags|name|number|yyyy-MM-dd HH:mm|text", oldest first). Changes are written back.
// A line "name|number|text" appended to the file "incoming" becomes a new Inbox message.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace MAPIdotnet
{
    [Flags]
    public enum EMessageFlags
    {
        None = 0,
        Read = 0x1,
        Unsent = 0x8,
        FromMe = 0x20
    }

    [Flags]
    public enum EEventMask
    {
        fnevObjectCreated = 0x4,
        fnevObjectMoved = 0x20
    }

    public enum EMessageProperties
    {
        IMessageFlags
    }

    public delegate void MessageEventHandler(IMAPIMessageID newMessageID, IMAPIMessageID oldMessageID, EEventMask messageFlags);

    public interface IMAPIMsgStore
    {
        IMAPIFolderID ReceiveFolder { get; }
        IMAPIFolderID TrashFolder { get; }
        IMAPIFolderID DraftFolder { get; }
        IMAPIFolderID OutboxFolder { get; }
        IMAPIFolderID SentMailFolder { get; }
        EEventMask EventNotifyMask { get; set; }
        event MessageEventHandler MessageEvent;
    }

    public interface IMAPIFolderID
    {
        IMAPIFolder OpenFolder();
    }

    public interface IMAPIFolder
    {
        string DisplayName { get; }
        int NumSubItems { get; }
        IMAPIMessage[] GetNextMessages(int count);
        void DeleteMessage(IMAPIMessageID message);
        void EmptyFolder();
    }

    public interface IMAPIMessageID
    {
        IMAPIFolderID ParentFolder { get; }
        IMAPIMessage OpenMessage();
    }

    public interface IMAPIEntryID
    {
        byte[] AsByteArray { get; }
    }

    /// <summary>
    /// A sender or recipient: ToString() gives the display name.
    /// </summary>
    public interface IMAPIContact
    {
        string FullAddress { get; }
    }

    public interface IMAPIMessage
    {
        IMAPIContact Sender { get; }
        IMAPIContact[] Recipients { get; }
        string Subject { get; }
        DateTime LocalDeliveryTime { get; }
        DateTime SystemDeliveryTime { get; }
        EMessageFlags Flags { get; set; }
        IMAPIEntryID EntryID { get; }
        IMAPIMessageID MessageID { get; }
        void PopulateProperties(EMessageProperties properties);
    }

    public class MAPI
    {
        /// <summary>
        /// The device has one store, "SMS", read anew from its folder.
        /// </summary>
        public IMAPIMsgStore[] MessageStores
        {
            get { return new IMAPIMsgStore[] { SmsStore.Open() }; }
        }
    }

    internal class SmsAddress : IMAPIContact
    {
        private readonly string name;
        private readonly string number;

        public SmsAddress(string name, string number)
        {
            this.name = name;
            this.number = number;
        }

        public string FullAddress
        {
            get { return number; }
        }

        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>
    /// One message of a folder; it is its own id, so opening an id gives back this object.
    /// </summary>
    internal class SmsRecord : IMAPIMessage, IMAPIMessageID, IMAPIEntryID
    {
        private static int lastId;
        private readonly byte[] entryId = BitConverter.GetBytes(++lastId);
        private EMessageFlags flags;
        internal readonly SmsFolder Folder;
        internal readonly SmsAddress Address;
        internal readonly DateTime Time;
        private readonly string text;

        public SmsRecord(SmsFolder folder, EMessageFlags flags, SmsAddress address, DateTime time, string text)
        {
            Folder = folder;
            this.flags = flags;
            Address = address;
            Time = time;
            this.text = text;
        }

        public static SmsRecord Parse(SmsFolder folder, string line)
        {
            string[] f = line.Split(new char[] { '|' }, 5);
            return new SmsRecord(folder, (EMessageFlags)Enum.Parse(typeof(EMessageFlags), f[0]), new SmsAddress(f[1], f[2]),
                DateTime.ParseExact(f[3], "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture), f[4].Replace("\\n", "\n"));
        }

        public override string ToString()
        {
            return string.Join("|", new string[] { flags.ToString(), Address.ToString(), Address.FullAddress,
                Time.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture), text.Replace("\r\n", "\n").Replace("\n", "\\n") });
        }

        public IMAPIContact Sender
        {
            get { return (flags & EMessageFlags.FromMe) == 0 ? Address : null; }
        }

        public IMAPIContact[] Recipients
        {
            get { return (flags & EMessageFlags.FromMe) != 0 ? new IMAPIContact[] { Address } : new IMAPIContact[0]; }
        }

        public string Subject
        {
            get { return text; }
        }

        public DateTime LocalDeliveryTime
        {
            get { return Time; }
        }

        public DateTime SystemDeliveryTime
        {
            get { return Time.ToUniversalTime(); }
        }

        /// <summary>
        /// Setting the flags writes the folder back to its file.
        /// </summary>
        public EMessageFlags Flags
        {
            get { return flags; }
            set
            {
                flags = value;
                Folder.Save();
            }
        }

        public IMAPIEntryID EntryID
        {
            get { return this; }
        }

        public byte[] AsByteArray
        {
            get { return entryId; }
        }

        public IMAPIMessageID MessageID
        {
            get { return this; }
        }

        public IMAPIFolderID ParentFolder
        {
            get { return Folder; }
        }

        public IMAPIMessage OpenMessage()
        {
            return this;
        }

        /// <summary>
        /// This object is the store's own record, so its properties are always current.
        /// </summary>
        public void PopulateProperties(EMessageProperties properties)
        {
        }
    }

    internal class SmsFolder : IMAPIFolder, IMAPIFolderID
    {
        private readonly string file;
        private readonly string name;
        internal readonly List<SmsRecord> Records = new List<SmsRecord>();

        public SmsFolder(string directory, string name)
        {
            this.name = name;
            file = Path.Combine(directory, name);
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    if (line.Trim().Length > 0) Records.Add(SmsRecord.Parse(this, line));
                }
            }
        }

        public void Save()
        {
            File.WriteAllLines(file, Records.ConvertAll(r => r.ToString()).ToArray());
        }

        public string DisplayName
        {
            get { return name; }
        }

        public int NumSubItems
        {
            get { return Records.Count; }
        }

        public IMAPIFolder OpenFolder()
        {
            return this;
        }

        /// <summary>
        /// Gives up to count messages from the folder's start, oldest first.
        /// </summary>
        public IMAPIMessage[] GetNextMessages(int count)
        {
            return Records.GetRange(0, Math.Min(count, Records.Count)).ToArray();
        }

        /// <summary>
        /// As in the phone's store, a folder deletes only a message that lies in it.
        /// </summary>
        public void DeleteMessage(IMAPIMessageID message)
        {
            if (Records.Remove((SmsRecord)message)) Save();
        }

        public void EmptyFolder()
        {
            Records.Clear();
            Save();
        }
    }

    internal class SmsStore : IMAPIMsgStore
    {
        private static SmsStore current;
        private readonly string directory;
        private readonly Dictionary<string, SmsFolder> folders = new Dictionary<string, SmsFolder>();
        private readonly Timer incomingTimer = new Timer();

        public event MessageEventHandler MessageEvent;

        public EEventMask EventNotifyMask { get; set; }

        private SmsStore(string directory)
        {
            this.directory = directory;
            foreach (string name in new string[] { "Inbox", "Sent Items", "Deleted Items", "Drafts", "Outbox" })
            {
                folders[name] = new SmsFolder(directory, name);
            }
            incomingTimer.Interval = 1000;
            incomingTimer.Tick += delegate { ReceiveIncoming(); };
            incomingTimer.Enabled = true;
        }

        /// <summary>
        /// Reads the device's store anew; the store last opened is the one that sends and receives.
        /// </summary>
        internal static SmsStore Open()
        {
            if (current != null) current.incomingTimer.Dispose();
            current = new SmsStore(Device.Directory);
            return current;
        }

        internal static SmsStore Current
        {
            get { return current ?? Open(); }
        }

        public override string ToString()
        {
            return "SMS";
        }

        public IMAPIFolderID ReceiveFolder { get { return folders["Inbox"]; } }
        public IMAPIFolderID TrashFolder { get { return folders["Deleted Items"]; } }
        public IMAPIFolderID DraftFolder { get { return folders["Drafts"]; } }
        public IMAPIFolderID OutboxFolder { get { return folders["Outbox"]; } }
        public IMAPIFolderID SentMailFolder { get { return folders["Sent Items"]; } }

        /// <summary>
        /// Takes the lines appended to "incoming" as new Inbox messages, then empties that file.
        /// </summary>
        private void ReceiveIncoming()
        {
            string file = Path.Combine(directory, "incoming");
            if (!File.Exists(file) || new FileInfo(file).Length == 0) return;
            string[] lines = File.ReadAllLines(file);
            File.WriteAllText(file, string.Empty);
            foreach (string line in lines)
            {
                string[] f = line.Split(new char[] { '|' }, 3);
                if (f.Length == 3) Add("Inbox", EMessageFlags.None, new SmsAddress(f[0], f[1]), f[2], EEventMask.fnevObjectCreated);
            }
        }

        /// <summary>
        /// Stores a message now in the named folder and raises MessageEvent for it if the mask
        /// asks for that event.
        /// </summary>
        internal void Add(string folderName, EMessageFlags flags, SmsAddress address, string text, EEventMask eventKind)
        {
            SmsFolder folder = folders[folderName];
            SmsRecord record = new SmsRecord(folder, flags, address, DateTime.Now, text);
            folder.Records.Add(record);
            folder.Save();
            if ((EventNotifyMask & eventKind) != 0 && MessageEvent != null)
            {
                MessageEvent(record, record, eventKind);
            }
        }
    }
}
