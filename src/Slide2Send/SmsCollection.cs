/*
 * Loads SMS messages through MAPI from the store whose ToString() is "SMS". It reads the inbox
 * into a list that the application's forms share, and opens five standard folders into a
 * dictionary keyed by fixed names. In conversation mode it also adds sent items and sorts the list
 * by counterparty, newest first. After loading, it subscribes to the store's created and moved
 * events and inserts new messages at the head of the list. Read, Delete and DeleteAll change both
 * the store and the list, then raise events that carry the MySmsMessage Guids, not MAPI entry IDs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MAPIdotnet;
using Microsoft.WindowsMobile.PocketOutlook;

namespace Slide2Send
{
    public class SmsCollection
    {
        #region Properties

        public MAPIdotnet.IMAPIFolder InboxFolder
        {
            get
            {
                return inboxfolder;
            }
        }
        public Dictionary<string, MAPIdotnet.IMAPIFolder> Folders
        {
            get
            {
                return folders;
            }
        }

        /// <summary>
        /// This returns the live list, not a copy. Callers see every insertion and removal made
        /// here.
        /// </summary>
        public List<MySmsMessage> Messages
        {
            get
            {
                return messages;
            }
        }

        #endregion

        #region Events

        public event SmsRecievedHandler SmsRecieved;
        public event SmsListChangedHandler SmsListChanged;
        public event SmsDeleteHandler SmsDelete;
        public event SmsDeleteAllHandler SmsDeleteAll;
        public event SmsDeleteAllConversationHandler SmsDeleteAllConversation;

        #endregion

        #region Delegates

        public delegate void SmsRecievedHandler(object sender, SmsCollectionEventArgs e);
        public delegate void SmsListChangedHandler(object sender, SmsCollectionChangedEventArgs e);
        public delegate void SmsDeleteHandler(object sender, SmsCollectionEventArgs e);
        public delegate void SmsDeleteAllHandler(object sender, EventArgs e);
        public delegate void SmsDeleteAllConversationHandler(object sender, SmsCollectionConversationEventArgs e);

        #endregion

        #region Fields

        /// <summary>
        /// Holds the last store named "SMS". If no store matches, it stays null, no events are
        /// wired, and inboxfolder, messages and folders all stay null.
        /// </summary>
        IMAPIMsgStore smsStore = null;
        bool conversationmode;
        private ContactFolder contacts = new OutlookSession().Contacts;
       
        #endregion

        #region Inboxfolder

        IMAPIFolder inboxfolder;
        Dictionary<string, IMAPIFolder> folders;
        List<MySmsMessage> messages;

        #endregion

        public SmsCollection(bool conversationmode)
        {
            RetrieveSmsInbox(conversationmode);
        }

        public SmsCollection(bool conversationmode, bool foldersonly)
        {
            RetrieveSmsInbox(conversationmode);
        }

        private void RetrieveSmsInbox(bool conversationmode)
        {
            this.conversationmode = conversationmode;
                MAPI mapi = new MAPI();
                IMAPIMsgStore[] stores = mapi.MessageStores;

                for (int i = 0; i < stores.Length; i++)
                {
                    IMAPIMsgStore store = stores[i];

                    // Stores are matched by their ToString() text, not by an ID.
                    if (store.ToString().Equals("SMS"))
                    {
                        inboxfolder = store.ReceiveFolder.OpenFolder();
                        messages = new List<MySmsMessage>();

                        // All messages are fetched in a single call, using the folder's
                        // NumSubItems as the count.
                        IMAPIMessage[] inboxMessages = inboxfolder.GetNextMessages(inboxfolder.NumSubItems);

                        foreach (IMAPIMessage smsmessage in inboxMessages)
                        {
                            messages.Add(new MySmsMessage(smsmessage, false));
                        }

                        // The inbox list is reversed from the order the folder returned.
                        messages.Reverse();

                        // Open the deleted folder
                        IMAPIFolder deletedFolder = store.TrashFolder.OpenFolder();
                        // Open the drafts folder
                        IMAPIFolder draftsFolder = store.DraftFolder.OpenFolder();
                        // Open the received folder
                        IMAPIFolder receivedFolder = store.ReceiveFolder.OpenFolder();
                        // Open the outbox folder
                        IMAPIFolder outboxFolder = store.OutboxFolder.OpenFolder();
                        // Open the sent items folder
                        IMAPIFolder sentItemsFolder = store.SentMailFolder.OpenFolder();

                        // The keys are fixed English names, and FormFolders uses them to build
                        // icon file paths. The inbox appears under "Inbox" and is opened here a
                        // second time, separately from inboxfolder.
                        folders = new Dictionary<string, IMAPIFolder>();
                        folders.Add("Deleted Items", deletedFolder);
                        folders.Add("Drafts", draftsFolder);
                        folders.Add("Inbox", receivedFolder);
                        folders.Add("Outbox", outboxFolder);
                        folders.Add("Sent Items", sentItemsFolder);

                        // Sent items join the list only in conversation mode.
                        if (this.conversationmode)
                        {
                            IMAPIMessage[] sentMessages = sentItemsFolder.GetNextMessages(sentItemsFolder.NumSubItems);
                            foreach (IMAPIMessage smsmessage in sentMessages)
                            {
                                messages.Add(new MySmsMessage(smsmessage, true));
                            }

                            // The sort replaces the reversed inbox order. It orders by Sender
                            // using string.CompareTo, then by SystemDeliveryTime with newest
                            // first, because p2 is compared to p1. For example, "Anna" at 11:00
                            // comes before "Anna" at 10:00, and both come before "Bob".
                            messages.Sort(new Comparison<MySmsMessage>(
                                delegate(MySmsMessage p1, MySmsMessage p2)
                                    {
                                        if (p1.Sender.CompareTo(p2.Sender) == 0)
                                        {
                                            return p2.Originalmessage.SystemDeliveryTime.CompareTo(p1.Originalmessage.SystemDeliveryTime);
                                        }
                                        else
                                        {
                                            return p1.Sender.CompareTo(p2.Sender);
                                        }
                                    }));
                        }

                        smsStore = store;
                    }
                }

                if (smsStore != null)
                {
                    // The mask is widened with OR, so any bits already set on the store stay set.
                    smsStore.MessageEvent += new MessageEventHandler(store_MessageEvent);
                    smsStore.EventNotifyMask |= (EEventMask.fnevObjectCreated | EEventMask.fnevObjectMoved);
                }
        }

        void store_MessageEvent(IMAPIMessageID newMessageID, IMAPIMessageID oldMessageID, EEventMask messageFlags)
        {
            // The flag tests use exact equality. A created message whose flags are exactly None
            // counts as received, and a moved message whose flags are exactly Unsent|FromMe counts
            // as sent. Any other combination is ignored. The message is opened again for each test
            // and again for the wrapper.
            if (messageFlags == EEventMask.fnevObjectCreated && newMessageID.OpenMessage().Flags == EMessageFlags.None)
            {
                MySmsMessage message = new MySmsMessage(newMessageID.OpenMessage(), false);
                // New messages always go to index 0. In conversation mode this does not keep the
                // counterparty sort.
                messages.Insert(0, message);
                OnSmsRecieved(new SmsCollectionEventArgs(message.Id));
            }
            else if (messageFlags == EEventMask.fnevObjectMoved && newMessageID.OpenMessage().Flags == (EMessageFlags.Unsent | EMessageFlags.FromMe))
            {
                MySmsMessage message = new MySmsMessage(newMessageID.OpenMessage(), true);
                messages.Insert(0, message);
                OnSmsRecieved(new SmsCollectionEventArgs(message.Id));
            }
        }

        protected virtual void OnSmsRecieved(SmsCollectionEventArgs e)
        {
            // Each On... method raises its event only when a handler is attached.
            if (SmsRecieved != null)
                SmsRecieved(this, e);
        }

        protected virtual void OnSmsListChanged(SmsCollectionChangedEventArgs e)
        {
            if (SmsListChanged != null)
                SmsListChanged(this, e);
        }

        protected virtual void OnSmsDeleted(SmsCollectionEventArgs e)
        {
            if (SmsDelete != null)
                SmsDelete(this, e);
        }

        protected virtual void OnSmsDeleteAll(EventArgs e)
        {
            if (SmsDeleteAll != null)
                SmsDeleteAll(this, e);
        }

        protected virtual void OnSmsDeleteAllConversation(SmsCollectionConversationEventArgs e)
        {
            if (SmsDeleteAllConversation != null)
                SmsDeleteAllConversation(this, e);
        }

        #region Public Functions

        /// <summary>
        /// Only the inbox folder is emptied in the store, but the whole cached list is cleared,
        /// sent items included.
        /// </summary>
        public void DeleteAll()
        {
            inboxfolder.EmptyFolder();
            messages.Clear();

            OnSmsDeleteAll(new EventArgs());
        }

        /// <summary>   Sets a selected message state to read and notifies any subscribers.   </summary>
        /// <param name="selectedmessage">  The selected message.   </param>

        public void Read(MySmsMessage selectedmessage)
        {
            // Looks up the cached entry whose entry-ID byte array Equals the selected message's.
            // If none is found, nothing changes and no event is raised.
            MySmsMessage smsMessage = messages.Find(
                delegate(MySmsMessage x)
                {
                    return x.Originalmessage.EntryID.AsByteArray.Equals(selectedmessage.Originalmessage.EntryID.AsByteArray);
                });

            if (smsMessage != null)
            {
                // Adds Read to the flags. PopulateProperties then reloads the flags from the store.
                smsMessage.Originalmessage.Flags |= EMessageFlags.Read;
                // Flags are reloaded after the update, so the cached message reflects what the
                // store now holds.
                smsMessage.Originalmessage.PopulateProperties(EMessageProperties.IMessageFlags);

                // The event carries false for isdeleted, marking a read-state change.
                OnSmsListChanged(new SmsCollectionChangedEventArgs(smsMessage.Id, false));
            }
        }
        
        /// <summary>   Deletes the selected message.   </summary>
        /// <param name="selectedmessage">  The selected message.   </param>

        public void Delete(MySmsMessage selectedmessage)
        {
            // The message is deleted from the folder it came from.
            messages.Remove(selectedmessage);

            // The store deletion happens after the entry leaves the list. If it throws, the entry
            // is already gone from the list and no event is raised.
            selectedmessage.Delete();

            OnSmsDeleted(new SmsCollectionEventArgs(selectedmessage.Id));
        }

        /// <summary>
        /// Removes and deletes each message in turn. It then raises SmsDeleteAllConversation with
        /// every Id, followed by SmsListChanged with the first Id and isdeleted set to true.
        /// </summary>
        public void Delete(ICollection<MySmsMessage> selectedmessages)
        {
            List<Guid> ids = new List<Guid>();
            // Stays Guid.Empty when the collection is empty. Both events still fire, and the Id
            // list is empty.
            Guid firstId = Guid.Empty;
            
            foreach (MySmsMessage smsMessage in selectedmessages)
            {
                if (firstId == Guid.Empty)
                {
                    firstId = smsMessage.Id;
                }

                ids.Add(smsMessage.Id);
                messages.Remove(smsMessage);
                smsMessage.Delete();
            }

            OnSmsDeleteAllConversation(new SmsCollectionConversationEventArgs(ids));
            OnSmsListChanged(new SmsCollectionChangedEventArgs(firstId, true));
        }

        #endregion
    }
}
