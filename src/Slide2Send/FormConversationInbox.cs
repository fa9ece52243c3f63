/*
 * Shows the SMS conversations held in the shared FormMain.Smscollection and routes the user from
 * them to other forms on the FormMain.fs stack. Startup replaces the menu texts with localized
 * strings and wires the menu items, the left menu button and the list events. Choosing a
 * conversation highlights it and starts a two-second timer, and the navigation itself happens on
 * the timer tick. The form hands its result to the next form through static FormMain fields
 * (chosenconversation, chosensmsmessage, Chosencontacts, repopulate) rather than through
 * constructor arguments.
 */
using System;
using Microsoft.WindowsMobile.Forms;
using System.Drawing;
using System.Threading;
using Microsoft.WindowsMobile.Status;
using KenComponents;
using System.Windows.Forms;
using Microsoft.WindowsMobile.PocketOutlook;
using MAPIdotnet;
using Microsoft.Drawing;

namespace Slide2Send
{
    public class FormConversationInbox : Slide2SendForm
    {
        #region Properties

        #endregion

        #region Fields

        private System.Windows.Forms.MainMenu mainMenu1;
        /// <summary>
        /// The conversation list is built in the constructor, not in InitializeComponent, and is
        /// sized to the whole form.
        /// </summary>
        private SmsCollectionListControl klcInboxMessages;
        private MenuItem menuItemDeleteAll;
        private MenuItem menuItemAbout;
        private MenuItem menuItemExit;
        private MenuItem menuItemMinimize;
        private MenuItem menuItemRefresh;

        #endregion

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        public override void InitializeComponent()
        {
            mainMenu1 = new System.Windows.Forms.MainMenu();
            menuItemAbout = new MenuItem();
            menuItemDeleteAll = new MenuItem();
            menuItemExit = new MenuItem();
            menuItemMinimize = new MenuItem();
            menuItemRefresh = new MenuItem();
            this.SuspendLayout();
            // 
            // menuItemAbout
            // 
            menuItemAbout.Text = "About";
            // 
            // menuItemDeleteAll
            // 
            menuItemDeleteAll.Text = "Delete all";
            // 
            // menuItemExit
            // 
            this.menuItemExit.Text = "Exit";
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.klcInboxMessages);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "FormMain";
           
            this.ResumeLayout(false);

        }

        #endregion

        #region Constructors

        public FormConversationInbox()
        {
            // Item height follows the screen: 80 pixels on a VGA screen, 40 otherwise. ResizeForm
            // applies the same rule, so change both together.
            klcInboxMessages = new SmsCollectionListControl(new Size(this.Width, this.Height),
                            ResizeServices.ScreenIsVga ? 80 : 40);
        }

        #endregion

        #region Overrides

        protected override void Startup()
        {
            // The left menu button opens the contact picker (FormContact). The right menu collects
            // the five items added below.
            this.MenuBar.LeftMenu = Languagesettings.Language.Contacts;
            this.MenuBar.ButtonLeftClicked += new MenuBar.ButtonLeftHandler(MenuBar_ButtonLeftClicked);
          
            this.MenuBar.RightMenu = Languagesettings.Language.Menu;

            // These localized texts overwrite the fixed English texts set in InitializeComponent.
            menuItemAbout.Text = Languagesettings.Language.About;
            menuItemDeleteAll.Text = Languagesettings.Language.DeleteAll;
            menuItemExit.Text = Languagesettings.Language.Exit;
            menuItemMinimize.Text = Languagesettings.Language.Minimize;
            menuItemRefresh.Text = Languagesettings.Language.Refresh;

            menuItemAbout.Click += new EventHandler(menuItemAbout_Click);
            menuItemDeleteAll.Click += new EventHandler(menuItemDeleteAll_Click);
            menuItemExit.Click += new EventHandler(menuItemExit_Click);
            menuItemMinimize.Click += new EventHandler(menuItemMinimize_Click);
            menuItemRefresh.Click += new EventHandler(menuItemRefresh_Click);

            // add the correct stuff to the menubar
            this.MenuBar.AddRightMenuItems(new MenuItem[] { menuItemAbout, menuItemDeleteAll, menuItemExit, menuItemMinimize, menuItemRefresh });

            klcInboxMessages.Location = new Point(0, 0);
            klcInboxMessages.SelectedItemChanged += new EventHandler(klcInboxMessages_SelectedItemChanged);
            // A left-to-right slide opens the new-message chooser, and a right-to-left slide opens
            // the folder view.
            klcInboxMessages.SlideLeftToRightChanged += new KListControl.SlideLeftToRightHandler(klcInboxMessages_SlideLeftToRightChanged);
            klcInboxMessages.SlideRightToLeftChanged += new KListControl.SlideRightToLeftHandler(klcInboxMessages_SlideRightToLeftChanged);
        }

        void menuItemAbout_Click(object sender, EventArgs e)
        {
            FormMain.fs.Push(typeof(FormAbout));
        }

        void menuItemDeleteAll_Click(object sender, EventArgs e)
        {
            // The second button (No) is the default, so an accidental confirm keeps the messages.
            DialogResult result = MessageBox.Show(Languagesettings.Language.AreYouSure, Languagesettings.Language.DeleteAllMessages,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

            if (result == DialogResult.Yes)
            {
                // DeleteAll empties only the store's inbox folder but clears the whole cached
                // list. In conversation mode that list also holds sent items, which leave the list
                // without being deleted from the store.
                FormMain.Smscollection.DeleteAll();
            }
        }

        void menuItemExit_Click(object sender, EventArgs e)
        {
            if (Applicationsettings.Debug)
            {
                // Logging of the exit happens only when the debug setting is on.
                LoggingServices.WriteToLog(LoggingServices.GenerateDefaultLogFileName("Slide2Send"), "Menu - Exit used!");
            }
            FormMain.fs.Stop();
        }

        void menuItemMinimize_Click(object sender, EventArgs e)
        {
            FormMain.fs.MinimizeAll();
        }

        void menuItemRefresh_Click(object sender, EventArgs e)
        {
            klcInboxMessages.RepopulateList();
        }

        void klcInboxMessages_SlideRightToLeftChanged(object sender, EventArgs e)
        {
            // The wait cursor covers the push, because the next form is created and started during
            // it. The cursor is reset once Push returns.
            Cursor.Current = Cursors.WaitCursor;
            FormMain.fs.Push(typeof(FormFolders));
            Cursor.Current = Cursors.Default;
        }

        void klcInboxMessages_SlideLeftToRightChanged(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            FormMain.fs.Push(typeof(FormChooseNew));
            Cursor.Current = Cursors.Default;
        }

        void MenuBar_ButtonLeftClicked(object sender, EventArgs e)
        {
            FormMain.fs.Push(typeof(FormContact));
        }

        /// <summary>
        /// The item is only recolored here and navigation is deferred to timer_Tick, so the
        /// highlight stays visible for two seconds. Each selection change creates a new timer, and
        /// each timer disables itself on its first tick.
        /// </summary>
        void klcInboxMessages_SelectedItemChanged(object sender, EventArgs e)
        {
            KListControl.IKListItem klvMessages = klcInboxMessages.SelectedItem;

            if (klvMessages != null)
            {
                klvMessages.SelectedItemColor = SettingsService.HexStringToColor(Colorsettings.SelectedItemColor);
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                // TimeSpan.FromSeconds(2).TotalMilliseconds gives 2000.0, cast to an interval of
                // 2000 ms.
                timer.Interval = (int)TimeSpan.FromSeconds(2).TotalMilliseconds;
                timer.Tick += new EventHandler(timer_Tick);
                timer.Enabled = true;
            }
        }

        protected override void ResizeForm()
        {
            // The list fills the form again whenever it is resized.
            klcInboxMessages.Width = this.Width;
            klcInboxMessages.Height = this.Height;
            klcInboxMessages.ItemHeight = ResizeServices.ScreenIsVga ? 80 : 40;
        }

        protected override void SetColors()
        {
            klcInboxMessages.BackColor = SettingsService.HexStringToColor(Colorsettings.ListBackgroundColor);
            klcInboxMessages.ForeColor = SettingsService.HexStringToColor(Colorsettings.ListFontColor);
        }

        /// <summary>
        /// The timer disables itself first, so it fires only once. It then reads the selection as
        /// it is now, not as it was when the timer started, and does nothing if nothing is
        /// selected.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            ((System.Windows.Forms.Timer)sender).Enabled = false;
            KListControl.IKListItem klvMessages = klcInboxMessages.SelectedItem;

            if (klvMessages != null)
            {
                klvMessages.Selected = false;
                // The item is unselected and redrawn at once, so it no longer shows as highlighted
                // when the user comes back.
                using (Graphics g = this.CreateGraphics()) klvMessages.Render(g, klvMessages.Bounds);

                ISmsListItem item = klvMessages.Value as ISmsListItem;
                // The cast requires the list value to be a GroupedSmsListItem. Any other value
                // throws InvalidCastException.
                FormMain.chosenconversation = (GroupedSmsListItem)item;

                // A conversation with exactly one message opens straight in FormDetails. Larger
                // ones open FormConversationList, with repopulate set so that form rebuilds its
                // list.
                if (FormMain.chosenconversation.GroupedItems.Count == 1)
                {
                    FormMain.chosensmsmessage = item.Smsmessage;
                    MySmsContact contact = null;
                    // A sender matched to an address-book contact keeps that contact and its
                    // picture. Otherwise the contact is built from the raw sender string.
                    if(item.Contact != null)
                        contact = new MySmsContact(item.Contact, item.Image);
                    else
                        contact = new MySmsContact(item.Smsmessage.Sender);
                    
                    // The contact is appended to Chosencontacts. Nothing here clears that list
                    // first.
                    FormMain.Chosencontacts.Add(contact);
                    FormMain.fs.Push(typeof(FormDetails));
                }
                else
                {
                    FormMain.repopulate = true;
                    FormMain.fs.Push(typeof(FormConversationList));
                }
            }
        }

        /// <summary>
        /// Rebuilds the list from the collection, the same as the Refresh menu item.
        /// </summary>
        public override void RefillControls()
        {
            klcInboxMessages.RepopulateList();
        }

        #endregion
    }
}
