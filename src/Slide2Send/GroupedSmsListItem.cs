using System.Collections.Generic;
using System.Drawing;
using Microsoft.WindowsMobile.PocketOutlook;

namespace Slide2Send
{
    /// <summary>
    /// A conversation: the row shows its first (newest) message, and GroupedItems holds all of
    /// its messages, that one included.
    /// </summary>
    public class GroupedSmsListItem : SmsListItem
    {
        private List<MySmsMessage> groupeditems = new List<MySmsMessage>();

        public GroupedSmsListItem(MySmsMessage smsmessage, Contact contact, Image image)
            : base(smsmessage, contact, image)
        {
            groupeditems.Add(smsmessage);
        }

        public List<MySmsMessage> GroupedItems
        {
            get { return groupeditems; }
        }
    }
}
