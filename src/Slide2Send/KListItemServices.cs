/*
 * Turns a list of SMS messages into display items, attaching the matching Pocket Outlook contact
 * and a resized copy of its picture when one is found. GetListFromInbox makes one SmsListItem per
 * message and matches the sender text only against the contact's FileAs value.
 * GetConverationListFromInbox groups messages by sender text and sorts each group newest first. It
 * also tries the mobile number field and folds each group into a single GroupedSmsListItem. Both
 * methods open their own OutlookSession, and a PocketOutlookException is logged and leaves the
 * item without a contact.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using MAPIdotnet;
using Microsoft.WindowsMobile.PocketOutlook;
using System.Drawing;

namespace Slide2Send
{
    public class KListItemServices
    {
        /// <summary>
        /// Property descriptors handed to Items.Find, so the sender text is compared with the
        /// contact's FileAs value or, as a fallback in the conversation list, with
        /// MobileTelephoneNumber.
        /// </summary>
        private static PropertyDescriptor pdContact = TypeDescriptor.GetProperties(typeof(Contact))["FileAs"];
        private static PropertyDescriptor pdContactTelephone = TypeDescriptor.GetProperties(typeof(Contact))["MobileTelephoneNumber"];
        /// <summary>
        /// Width and height in pixels that contact pictures are resized to.
        /// </summary>
        private static int imagesize = 120;

        public static List<ISmsListItem> GetListFromInbox(List<MySmsMessage> messages)
        {
            ContactFolder cf = new OutlookSession().Contacts;
            Contact contact = null;
            List<ISmsListItem> liste = new List<ISmsListItem>();
            if (messages != null)
            {
                foreach (MySmsMessage smsmessage in messages)
                {
                    Image img = null;

                    //reset contact
                    contact = null;
                    // A null sender skips the lookup, but the message is still listed, with no
                    // contact and no image.
                    if (smsmessage.Sender != null)
                    {

                        try
                        {
                            // Find gives an index into Items, or a negative value when nothing
                            // matches.
                            int contactnumber = cf.Items.Find(pdContact, smsmessage.Sender.ToString());
                            if (contactnumber >= 0)
                            {
                                contact = cf.Items[contactnumber];

                                if (contact.Picture != null)
                                {
                                    img = ResizeServices.ResizeBitmap(contact.Picture, imagesize, imagesize);
                                }
                            }
                        }
                        catch (PocketOutlookException ex)
                        {
                            LoggingServices.WriteToLog(LoggingServices.GenerateDefaultLogFileName("Slide2Send"), ex.Message);
                        }
                    }

                    // Every input message yields exactly one item, in input order; a null list
                    // gives an empty result.
                    liste.Add(new SmsListItem(smsmessage, contact, img));
                }

            }
            return liste;
        }

        private static string ExtractNumbers(string expr)
        {
            // Splitting on each non-digit character and joining the pieces keeps only the digits,
            // e.g. "+49 (170) 12" becomes "4917012".
            return string.Join(null, System.Text.RegularExpressions.Regex.Split(expr, "[^\\d]"));
        }

        public static List<ISmsListItem> GetConverationListFromInbox(List<MySmsMessage> messages)
        {
            ContactFolder cf = new OutlookSession().Contacts;
            Contact contact = null;
            List<ISmsListItem> liste = new List<ISmsListItem>();

            //group by number
            Dictionary<string, List<MySmsMessage>> grouped = new Dictionary<string, List<MySmsMessage>>();

            if (messages != null)
            {
                foreach (MySmsMessage m in messages)
                {
                    // The grouping key is the sender's ToString text, so messages with identical
                    // sender text share one group.
                    if (!grouped.ContainsKey(m.Sender.ToString()))
                    {
                        grouped[m.Sender.ToString()] = new List<MySmsMessage>();
                    }
                    grouped[m.Sender.ToString()].Add(m);
                }

                GroupedSmsListItem groupitem = null;

                foreach (KeyValuePair<string, List<MySmsMessage>> pair in grouped)
                {
                    //sort messages by newest to oldest
                    pair.Value.Sort(delegate(MySmsMessage p1, MySmsMessage p2)
                    {
                        // p2 is compared with p1, the reverse of the usual order, so the newest
                        // delivery time sorts first and the newest message becomes the one each
                        // group item is built from.
                        return p2.Originalmessage.SystemDeliveryTime.CompareTo(p1.Originalmessage.SystemDeliveryTime);
                    });

                    foreach (MySmsMessage smsmessage in pair.Value)
                    {
                        Image img = null;

                        if (smsmessage.Sender != null)
                        {
                            //reset contact
                            contact = null;
                            try
                            {
                                int contactnumber = cf.Items.Find(pdContact, smsmessage.Sender.ToString());
                                // A result of -1 from the FileAs search falls back to the mobile
                                // telephone number, using the same sender text.
                                if (contactnumber == -1)
                                {
                                    //check phone field
                                    contactnumber = cf.Items.Find(pdContactTelephone, smsmessage.Sender.ToString());
                                } 
                                if (contactnumber >= 0)
                                {
                                    contact = cf.Items[contactnumber];
                                    if (contact.Picture != null)
                                    {
                                        img = ResizeServices.ResizeBitmap(contact.Picture, imagesize, imagesize);
                                    }
                                }
                            }
                            catch (PocketOutlookException ex)
                            {
                                LoggingServices.WriteToLog(LoggingServices.GenerateDefaultLogFileName("Slide2Send"), ex.Message);
                            }
                        }
                        //check if exists already
                        groupitem = (GroupedSmsListItem) liste.Find(x => x.Smsmessage.Sender.ToString() == smsmessage.Sender.ToString());
                        if (groupitem != null) {
                            groupitem.GroupedItems.Add(smsmessage);
                        } else
                        {
                            groupitem = new GroupedSmsListItem(smsmessage , contact, img);
                            liste.Add(groupitem);
                        }
                        

                    }

                }

            }
            // The result holds one item per distinct sender text.
            return liste;
        }



    }
}
