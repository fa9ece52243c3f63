/*
 * Event data listing the Guids of all messages deleted together by SmsCollection.Delete for a
 * collection of messages.
 */
using System;
using System.Collections.Generic;
using MAPIdotnet;

namespace Slide2Send
{
    public class SmsCollectionConversationEventArgs : EventArgs
    {
        #region Properties

        public List<Guid> Messageids
        {
            get
            {
                return messageids;
            }
        }

        #endregion

        #region Fields

        private List<Guid> messageids;

        #endregion

        public SmsCollectionConversationEventArgs(List<Guid> messageids)
        {
            // The caller's list is stored by reference, not copied.
            this.messageids = messageids;
        }
    }
}
