/*
 * Lists every Outlook contact, sorted by FileAs, as two-line rows of name and mobile number. A
 * letter from FormMain.chosenletter scrolls to the first contact whose name starts with it, and is
 * then cleared. Tapping a row appends that contact to FormMain.Chosencontacts and pushes
 * FormChooseNew, which writes to the last contact in that list. The right key pushes FormAbc,
 * which sets the letter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsMobile.PocketOutlook;

namespace Slide2Send
{
    /// <summary>
    /// The contacts by name, with their numbers. The right key opens the letter picker, and the
    /// list comes back at the first contact starting with FormMain.chosenletter. A tap starts a
    /// new message to that contact.
    /// </summary>
    public class FormContact : Slide2SendForm
    {
        private KListControl klcContacts;

        public override void InitializeComponent()
        {
            this.klcContacts = new KListControl();
            this.SuspendLayout();
            this.klcContacts.Location = new Point(0, 0);
            this.klcContacts.Size = new Size(240, 294);
            this.ClientSize = new Size(240, 320);
            this.Controls.Add(this.klcContacts);
            this.Name = "FormContact";
            this.ResumeLayout(false);
        }

        protected override void Startup()
        {
            this.MenuBar.LeftMenu = Languagesettings.Language.Back;
            this.MenuBar.ButtonLeftClicked += new MenuBar.ButtonLeftHandler(MenuBar_ButtonLeftClicked);
            this.MenuBar.RightMenu = Languagesettings.Language.Abc;
            this.MenuBar.ButtonRightClicked += new MenuBar.ButtonRightHandler(MenuBar_ButtonRightClicked);
            this.klcContacts.SelectedItemChanged += new EventHandler(klcContacts_SelectedItemChanged);
            FillContacts();
        }

        public override void RefillControls()
        {
            FillContacts();
        }

        protected override void ResizeForm()
        {
            klcContacts.Width = Width;
            klcContacts.Height = Height;
            // Rows are twice as high on a VGA screen: 80 pixels instead of 40.
            klcContacts.ItemHeight = (ResizeServices.ScreenIsVga) ? 80 : 40;
        }

        protected override void SetColors()
        {
            klcContacts.BackColor = SettingsService.HexStringToColor(Colorsettings.ListBackgroundColor);
            klcContacts.ForeColor = SettingsService.HexStringToColor(Colorsettings.ListFontColor);
        }

        private void FillContacts()
        {
            // The contacts are read again from a new OutlookSession on each fill, so edits made
            // elsewhere appear. The sort ignores case under the current culture.
            List<Contact> contacts = new List<Contact>(new OutlookSession().Contacts.Items);
            contacts.Sort((c1, c2) => string.Compare(c1.FileAs, c2.FileAs, StringComparison.CurrentCultureIgnoreCase));
            klcContacts.Clear();
            int letterindex = -1;
            for (int i = 0; i < contacts.Count; i++)
            {
                // The Contact itself is the row's value, which klcContacts_SelectedItemChanged
                // casts back. The "\n" splits the row into a name line and a number line.
                KListItem item = new KListItem(klcContacts, contacts[i].FileAs + "\n" + contacts[i].MobileTelephoneNumber, contacts[i], null, Guid.Empty);
                // Row i is placed at YIndex i. XIndex keeps its default of 0, so every row sits in
                // the single column.
                item.YIndex = i;
                klcContacts.AddItem(item);
                // Only the first match is kept. For example, with chosenletter "m", the first name
                // starting with "M" or "m" wins. A null letter skips the test.
                if (letterindex < 0 && FormMain.chosenletter != null
                    && contacts[i].FileAs.StartsWith(FormMain.chosenletter, StringComparison.CurrentCultureIgnoreCase))
                    letterindex = i;
            }
            if (letterindex >= 0)
                klcContacts.ScrollTo(letterindex);
            // Clearing the letter stops a later refill from jumping to it again.
            FormMain.chosenletter = null;
        }

        private void MenuBar_ButtonLeftClicked(object sender, EventArgs e)
        {
            FormMain.fs.Pop(1);
        }

        private void MenuBar_ButtonRightClicked(object sender, EventArgs e)
        {
            FormMain.fs.Push(typeof(FormAbc));
        }

        private void klcContacts_SelectedItemChanged(object sender, EventArgs e)
        {
            KListControl.IKListItem item = klcContacts.SelectedItem;
            if (item != null)
            {
                // The row is unmarked before the push, so it no longer shows as selected.
                item.Selected = false;
                // No image is passed with the contact.
                FormMain.Chosencontacts.Add(new MySmsContact((Contact)item.Value, null));
                FormMain.fs.Push(typeof(FormChooseNew));
            }
        }
    }
}
