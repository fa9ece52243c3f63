/*
 * Event data for SmsCollection.SmsListChanged, naming the affected message's Guid and whether it
 * was deleted (true) or only marked read (false).
 */
using System;
using MAPIdotnet;

namespace Slide2Send
{
    public class SmsCollectionChangedEventArgs : EventArgs
    {
        #region Properties

        public Guid Messageid
        {
            get
            {
                return messageid;
            }
        }

        public bool IsDeleted
        {
            get
            {
                return isdeleted;
            }
        }

        #endregion

        #region Fields

        private Guid messageid;
        private bool isdeleted;

        #endregion

        /// <summary>
        /// Both values are fixed at construction and exposed read-only.
        /// </summary>
        public SmsCollectionChangedEventArgs(Guid messageid, bool isdeleted)
        {
            this.messageid = messageid;
            this.isdeleted = isdeleted;
        }
    }
}
