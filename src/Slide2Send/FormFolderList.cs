/*
 * Lists the messages of the folder named FormMain.chosenfolder in an SmsCollectionListControl, in
 * reverse of the folder's order. A tap highlights the row at once and, two seconds later, hands
 * the message and its contact to FormDetails through FormMain and pushes it. The list is built in
 * the constructor and rebuilt in RefillControls, both from FolderMessages.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MAPIdotnet;

namespace Slide2Send
{
    /// <summary>
    /// The messages of the folder named FormMain.chosenfolder, newest first; a tap opens the
    /// details.
    /// </summary>
    public class FormFolderList : Slide2SendForm
    {
        private SmsCollectionListControl klcFolderMessages;

        public FormFolderList()
        {
            // The list starts at the form's current size. Rows are 80 pixels high on VGA and 40
            // otherwise.
            klcFolderMessages = new SmsCollectionListControl(FolderMessages(), new Size(this.Width, this.Height),
                (ResizeServices.ScreenIsVga) ? 80 : 40);
        }

        public override void InitializeComponent()
        {
            this.SuspendLayout();
            this.klcFolderMessages.Location = new Point(0, 0);
            this.ClientSize = new Size(240, 320);
            this.Controls.Add(this.klcFolderMessages);
            this.Name = "FormFolderList";
            this.ResumeLayout(false);
        }

        protected override void Startup()
        {
            this.MenuBar.LeftMenu = Languagesettings.Language.Back;
            this.MenuBar.ButtonLeftClicked += new MenuBar.ButtonLeftHandler(MenuBar_ButtonLeftClicked);
            this.klcFolderMessages.SelectedItemChanged += new EventHandler(klcFolderMessages_SelectedItemChanged);
        }

        public override void RefillControls()
        {
            klcFolderMessages.RepopulateList(FolderMessages());
        }

        protected override void ResizeForm()
        {
            klcFolderMessages.Width = Width;
            klcFolderMessages.Height = Height;
        }

        protected override void SetColors()
        {
            klcFolderMessages.BackColor = SettingsService.HexStringToColor(Colorsettings.ListBackgroundColor);
            klcFolderMessages.ForeColor = SettingsService.HexStringToColor(Colorsettings.ListFontColor);
        }

        /// <summary>
        /// Where the collection holds a message of the folder, its own wrapper is listed, so that
        /// reading or deleting it here shows in the inbox too.
        /// </summary>
        private static List<MySmsMessage> FolderMessages()
        {
            // The folder is looked up by the name the calling screen stored in
            // FormMain.chosenfolder.
            IMAPIFolder folder = FormMain.Smscollection.Folders[FormMain.chosenfolder];
            List<MySmsMessage> messages = new List<MySmsMessage>();
            // Asking for NumSubItems messages requests the whole folder in one batch.
            foreach (IMAPIMessage message in folder.GetNextMessages(folder.NumSubItems))
            {
                // The match is by reference against each wrapper's Originalmessage. Without a
                // match, a new wrapper is made, and a set FromMe flag marks the message as sent
                // rather than received.
                messages.Add(FormMain.Smscollection.Messages.Find(m => m.Originalmessage == message)
                    ?? new MySmsMessage(message, (message.Flags & EMessageFlags.FromMe) != 0));
            }
            // The folder order is reversed before listing.
            messages.Reverse();
            return messages;
        }

        private void MenuBar_ButtonLeftClicked(object sender, EventArgs e)
        {
            FormMain.fs.Pop(1);
        }

        private void klcFolderMessages_SelectedItemChanged(object sender, EventArgs e)
        {
            KListControl.IKListItem item = this.klcFolderMessages.SelectedItem;
            if (item != null)
            {
                // The tapped row is painted in the selected colour for the two seconds before the
                // details open.
                item.SelectedItemColor = SettingsService.HexStringToColor(Colorsettings.SelectedItemColor);
                // Each tap starts its own timer. The tick disables that timer, so each one fires
                // once.
                Timer t = new Timer();
                t.Interval = (int)TimeSpan.FromSeconds(2).TotalMilliseconds;
                t.Tick += new EventHandler(timer_Tick);
                t.Enabled = true;
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            ((Timer)sender).Enabled = false;
            // The selection is read again at tick time, so a null here skips the hand-off.
            KListControl.IKListItem item = this.klcFolderMessages.SelectedItem;
            if (item != null)
            {
                item.Selected = false;
                // The row is redrawn unselected straight away, without waiting for a paint, so it
                // is plain when this screen shows again.
                using (Graphics g = CreateGraphics()) item.Render(g, item.Bounds);
                ISmsListItem smslistitem = item.Value as ISmsListItem;
                FormMain.chosensmsmessage = smslistitem.Smsmessage;
                // A known contact keeps its picture. Otherwise a contact is built from the
                // message's sender alone.
                FormMain.Chosencontacts.Add((smslistitem.Contact != null)
                    ? new MySmsContact(smslistitem.Contact, smslistitem.Image)
                    : new MySmsContact(smslistitem.Smsmessage.Sender));
                FormMain.fs.Push(typeof(FormDetails));
            }
        }
    }
}
