/*
 * Event data naming one message's Guid, used when a message is received or deleted.
 */
using System;
using MAPIdotnet;

namespace Slide2Send
{
    public class SmsCollectionEventArgs : EventArgs
    {
        #region Properties

        public Guid Messageid
        {
            get
            {
                return messageid;
            }
        }

        #endregion

        #region Fields

        private Guid messageid;

        #endregion

        public SmsCollectionEventArgs(Guid messageid)
        {
            this.messageid = messageid;
        }
    }
}
