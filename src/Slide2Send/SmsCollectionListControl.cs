/*
 * Shows either whole conversations from FormMain.Smscollection, when messages is null, or a
 * caller's list of messages, one row each. It rebuilds the rows whenever the collection reports a
 * deletion. Each RepopulateList overload sets that mode and hands Fill the items built by
 * KListItemServices, and Fill clears the control before re-adding every row. The delete handlers
 * subscribed in the constructor go through Remove, except delete-all, which refreshes only in
 * conversation mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Slide2Send
{
    /// <summary>
    /// A KListControl over FormMain.Smscollection: its conversations, one row per sender, or a
    /// given list of messages, one row each. A message that the collection deletes leaves the list.
    /// </summary>
    public class SmsCollectionListControl : KListControl
    {
        /// <summary>
        /// Holds the caller's own List rather than a copy, so the RemoveAll in Remove also shrinks
        /// the list the caller passed in.
        /// </summary>
        private List<MySmsMessage> messages;

        public SmsCollectionListControl(Size size, int itemHeight)
            : this(null, size, itemHeight)
        {
        }

        public SmsCollectionListControl(List<MySmsMessage> messages, Size size, int itemHeight)
        {
            Size = size;
            ItemHeight = itemHeight;
            FormMain.Smscollection.SmsDelete += new SmsCollection.SmsDeleteHandler(smscollection_SmsDelete);
            FormMain.Smscollection.SmsDeleteAll += new SmsCollection.SmsDeleteAllHandler(smscollection_SmsDeleteAll);
            FormMain.Smscollection.SmsDeleteAllConversation += new SmsCollection.SmsDeleteAllConversationHandler(smscollection_SmsDeleteAllConversation);
            if (messages == null)
                RepopulateList();
            else
                RepopulateList(messages);
        }

        public void RepopulateList()
        {
            messages = null;
            Fill(KListItemServices.GetConverationListFromInbox(FormMain.Smscollection.Messages));
        }

        public void RepopulateList(List<MySmsMessage> messages)
        {
            this.messages = messages;
            Fill(KListItemServices.GetListFromInbox(messages));
        }

        private void Fill(List<ISmsListItem> listitems)
        {
            Clear();
            int count = 0;
            foreach (ISmsListItem curlistitem in listitems)
            {
                // A message with no matched contact is shown under its Sender text.
                string text = (curlistitem.Contact != null) ? curlistitem.Contact.FileAs : curlistitem.Smsmessage.Sender;
                KListItem item = new KListItem(this, text, curlistitem, curlistitem.Image, curlistitem.Smsmessage.Id);
                // Rows stack in one column in the order given: the n-th item gets XIndex 0 and
                // YIndex n-1.
                item.XIndex = 0;
                item.YIndex = count++;
                AddItem(item);
            }
            Refresh();
        }

        private void Remove(ICollection<Guid> ids)
        {
            if (messages == null)
            {
                // In conversation mode the rows are rebuilt from the collection's current Messages
                // rather than filtered by the ids.
                RepopulateList();
            }
            else
            {
                // For example, a given list of three messages with one deleted id keeps two, and
                // Fill then shows two rows.
                messages.RemoveAll(m => ids.Contains(m.Id));
                RepopulateList(messages);
            }
        }

        private void smscollection_SmsDelete(object sender, SmsCollectionEventArgs e)
        {
            Remove(new Guid[] { e.Messageid });
        }

        private void smscollection_SmsDeleteAllConversation(object sender, SmsCollectionConversationEventArgs e)
        {
            Remove(e.Messageids);
        }

        /// <summary>
        /// The collection is emptied; a given list is read anew when its screen comes back.
        /// </summary>
        private void smscollection_SmsDeleteAll(object sender, EventArgs e)
        {
            if (messages == null)
                RepopulateList();
        }
    }
}
