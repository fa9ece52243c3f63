/*
 * Wraps one MAPI message and copies its fields once, at construction: the counterparty, the
 * subject and a shortened subject, the local delivery time, and the read state. For a sent item
 * the counterparty is the first recipient; for a received item it is the sender. Each wrapper gets
 * a fresh random Guid, so wrapping the same store message twice gives two different Ids. SetRead
 * and Delete write back to the underlying MAPI message.
 */
using System;
using MAPIdotnet;
using System.Windows.Forms;

namespace Slide2Send
{
    public class MySmsMessage : IMySmsMessage
    {
        #region Properties

        public Guid Id
        {
            get
            {
                return id;
            }
        }

        public string Sender
        {
            get
            {
                return sender;
            }
        }

        public string ShortSubject
        {
            get
            {
                return shortsubject;
            }
        }

        public string Subject
        {
            get
            {
                return subject;
            }
        }

        public DateTime Recieved
        {
            get
            {
                return recieved;
            }
        }

        public bool Read
        {
            get
            {
                return read;
            }
        }

        public IMAPIMessage Originalmessage
        {
            get
            {
                return originalmessage;
            }
        }

        public bool Sentitem
        {
            get
            {
                return sentitem;
            }
        }

        public string Fulladres
        {
            get
            {
                return fulladres;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// A per-wrapper identifier from Guid.NewGuid, with no relation to the MAPI entry ID.
        /// Events in SmsCollection carry this value.
        /// </summary>
        private Guid id;
        private string sender;
        private string shortsubject;
        private string subject;
        private DateTime recieved;
        private bool read;
        private IMAPIMessage originalmessage;
        private bool sentitem;
        private string fulladres;

        #endregion

        public MySmsMessage(IMAPIMessage smsmessage, bool sentitem)
        {
            id = Guid.NewGuid();
            originalmessage = smsmessage;
            this.sentitem = sentitem;
            try
            {
                if (this.sentitem)
                {
                    // A sent message with no recipients gets an empty sender and leaves fulladres
                    // null.
                    if (smsmessage.Recipients.Length > 0)
                    {
                        this.sender = smsmessage.Recipients[0].ToString();
                        this.fulladres = smsmessage.Recipients[0].FullAddress;
                    }
                    else
                    {
                        this.sender = string.Empty;
                    }
                }
                else
                {
                    this.sender = smsmessage.Sender.ToString();
                    this.fulladres = smsmessage.Sender.FullAddress;
                }
            }
            catch (Exception e)
            {
                // If reading the address fails, the error message is logged and construction
                // continues.
                LoggingServices.WriteToLog(LoggingServices.GenerateDefaultLogFileName("Slide2Send"), e.Message);
                // A counterparty already read before the failure is kept. Otherwise the sender
                // falls back to an empty string.
                this.sender = this.sender ?? string.Empty;
            }

            this.subject = smsmessage.Subject;
            this.recieved = smsmessage.LocalDeliveryTime;
            // Subjects longer than 20 characters are cut. A 25-character subject becomes its first
            // 20 characters followed by " ...", while one of 20 characters or fewer is kept whole.
            if (smsmessage.Subject.Length > 20) this.shortsubject = smsmessage.Subject.Substring(0, 20) + " ...";
            else this.shortsubject = smsmessage.Subject;
            // Sent items always count as read. Incoming ones count as read if their flags hold Read.
            if (this.sentitem) this.read = true;
            else this.read = (smsmessage.Flags & EMessageFlags.Read) != 0;
        }

        /// <summary>   Sets the read state for this message.   </summary>
        /// <param name="b">    True to mark the message as read.   </param>

        public void SetRead(bool b)
        {
            // Only true has an effect: it sets the store flag and the cached value. Passing false
            // neither clears the Read flag nor changes read.
            if (b)
            {
                this.originalmessage.Flags |= EMessageFlags.Read;
                this.read = b;
            }
        }

        /// <summary>   Deletes this message from the folder.   </summary>

        public void Delete()
        {
            // Deletes from the message's own parent folder.
            this.originalmessage.MessageID.ParentFolder.OpenFolder().DeleteMessage(this.originalmessage.MessageID);
        }
    }
}
