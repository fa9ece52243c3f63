/*
 * This is the main inbox screen. It lists the messages that KListItemServices.GetListFromInbox
 * returns from the shared FormMain.Smscollection, one row per item. It rebuilds that list whenever
 * the collection reports a received, changed or deleted message. Navigation goes through
 * FormMain.fs. The left menu button pushes FormContact. Sliding a row right-to-left pushes
 * FormFolders and left-to-right pushes FormChooseNew. The right menu offers About, Delete all,
 * Exit and Minimize. Selecting a row highlights it, and two seconds later its message and contact
 * are stored in FormMain and FormDetails is pushed. Startup uses the menu items and list that
 * InitializeComponent creates, so InitializeComponent must run first.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
namespace Slide2Send
{
	public class FormInbox: Slide2SendForm
	{
		#region Interface components

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
        private KListControl klcInboxMessages;
        private MenuItem menuItemAbout;
        private MenuItem menuItemDeleteAll;
        private MenuItem menuItemExit;
        private MenuItem menuItemMinimize;
		#endregion
	
        #region Startup/Cleanup methods

        /// <summary>
        /// Every control is created in InitializeComponent, so the constructor has nothing to do.
        /// </summary>
        public FormInbox()
		{			
		}

        protected override void Startup()
        {
            this.MenuBar.LeftMenu = Languagesettings.Language.Contacts;
            this.MenuBar. ButtonLeftClicked+= new MenuBar.ButtonLeftHandler(MenuBar_ButtonLeftClicked);
            this.MenuBar.RightMenu = Languagesettings.Language.Menu;
            // These handlers are attached to the shared collection each time Startup runs and are
            // never detached.
            FormMain.Smscollection.SmsRecieved += new SmsCollection.SmsRecievedHandler(smscollection_SmsRecieved);
            // A change to the list and a deletion are both handled by rebuilding the whole list.
            FormMain.Smscollection.SmsListChanged += new SmsCollection.SmsListChangedHandler(smscollection_SmsListChanged);
            // SmsDelete is routed to the same handler as SmsListChanged, so deletions also trigger
            // a full refill.
            FormMain.Smscollection.SmsDelete += new SmsCollection.SmsDeleteHandler(smscollection_SmsListChanged);
            // These texts replace the designer texts with the current language.
            this.menuItemAbout.Text = Languagesettings.Language.About;
            this.menuItemDeleteAll.Text = Languagesettings.Language.DeleteAll;
            this.menuItemExit.Text = Languagesettings.Language.Exit;
            this.menuItemMinimize.Text = Languagesettings.Language.Minimize;
            menuItemAbout.Click += new EventHandler(menuItemAbout_Click);
            menuItemDeleteAll.Click += new EventHandler(menuItemDeleteAll_Click);
            menuItemExit.Click += new EventHandler(menuItemExit_Click);
            menuItemMinimize.Click += new EventHandler(menuItemMinimize_Click);
            // The four menu items appear under the menu bar's right button in this order.
            this.MenuBar.AddRightMenuItems(new MenuItem[]{menuItemAbout,menuItemDeleteAll,menuItemExit,menuItemMinimize});
            this.klcInboxMessages.SelectedItemChanged += new EventHandler(klcInboxMessages_SelectedItemChanged);
            this.klcInboxMessages.SlideLeftToRightChanged += new KListControl.SlideLeftToRightHandler(klcInboxMessages_SlideLeftToRightChanged);
            this.klcInboxMessages.SlideRightToLeftChanged += new KListControl.SlideRightToLeftHandler(klcInboxMessages_SlideRightToLeftChanged);
            // Fills the list once at startup. After that, only the collection events and Delete
            // all refill it.
            RetrieveSmsInbox();

        }

        private void menuItemAbout_Click(object sender, EventArgs e)
        {
            FormMain.fs.Push(typeof(FormAbout));

        }

        private void menuItemDeleteAll_Click(object sender, EventArgs e)
        {
            DialogResult result = System.Windows.Forms.MessageBox.Show(Languagesettings.Language.AreYouSure, Languagesettings.Language.DeleteAllMessages, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (result == DialogResult.Yes)
            {
                // The default button is No, so this runs only on an explicit Yes.
                FormMain.Smscollection.DeleteAll();
                // Rebuilds the list from the collection right after the deletion.
                RetrieveSmsInbox();
            }

        }

        private void menuItemExit_Click(object sender, EventArgs e)
        {
            // Writes the log line only when debug mode is on.
            if (Applicationsettings.Debug)
            {
                LoggingServices.WriteToLog(LoggingServices.GenerateDefaultLogFileName("Slide2Send"), "Menu - Exit used!");
            }
            // Stop disposes every cached form and empties the stack. The loop in FormStack.Run
            // then ends because no forms remain.
            FormMain.fs.Stop();

        }
        private void menuItemMinimize_Click(object sender, EventArgs e)
        {
            // Pops back to the start form, then minimizes the form named FormMain and hides every
            // other form.
            FormMain.fs.MinimizeAll();

        }

        private void klcInboxMessages_SlideRightToLeftChanged(object sender, EventArgs e)
        {
            FormMain.fs.Push(typeof(FormFolders));
        }

        private void klcInboxMessages_SlideLeftToRightChanged(object sender, EventArgs e)
        {
            FormMain.fs.Push(typeof(FormChooseNew));
        }
        private void MenuBar_ButtonLeftClicked(object sender, EventArgs e)
        {
            FormMain.fs.Push(typeof(FormContact));
        }    
        private void klcInboxMessages_SelectedItemChanged(object sender, EventArgs e)
        {
            KListControl.IKListItem item = this.klcInboxMessages.SelectedItem;
            if (item != null)
            {
                item.SelectedItemColor = SettingsService.HexStringToColor(Colorsettings.SelectedItemColor);
                Timer t = new Timer();
                t.Interval = (int)(new TimeSpan(0, 0, 2).TotalMilliseconds);
                t.Tick += new EventHandler(timer_Tick);
                t.Enabled = true;

            }
        }
        protected override void ResizeForm()
        {
            klcInboxMessages.Width = Width;
            klcInboxMessages.Height =  Height;
            // Row height is 80 on VGA screens and 40 otherwise, the same values
            // FormConversationList uses.
            klcInboxMessages.ItemHeight = (ResizeServices.ScreenIsVga) ? 80 : 40;
        }
        /// <summary>
        /// Rebuilds the list from scratch. It clears all rows, then adds one KListItem per inbox
        /// entry, using the sender as text and the entry itself as Value, along with its image and
        /// the message Id. XIndex stays 0 and YIndex counts up, so rows form one column in the
        /// order returned. For example, the third entry gets YIndex 2.
        /// </summary>
        private void RetrieveSmsInbox()
        {
            klcInboxMessages.Clear();
            System.Collections.Generic.IList<ISmsListItem> items = KListItemServices.GetListFromInbox(FormMain.Smscollection.Messages);
            int count = 0;
            KListItem item;
            foreach( ISmsListItem curlistitem in items)
            {
                item = new KListItem(klcInboxMessages, curlistitem.Smsmessage.Sender, curlistitem, curlistitem.Image, curlistitem.Smsmessage.Id);
                item.XIndex = 0;
                item.YIndex = count;
                klcInboxMessages.AddItem(item);
                count++;
            }
            // Repaints once after all rows are added.
            klcInboxMessages.Refresh();
        }
        protected override void SetColors()
        {
            klcInboxMessages.BackColor = SettingsService.HexStringToColor(Colorsettings.ListBackgroundColor);
            klcInboxMessages.ForeColor = SettingsService.HexStringToColor(Colorsettings.ListFontColor);

        }
        private void timer_Tick(object sender, EventArgs e)
        {
            ((System.Windows.Forms.Timer)sender).Enabled = false;
            // Uses the selection at tick time, which may differ from the row highlighted two
            // seconds earlier.
            KListControl.IKListItem item = this.klcInboxMessages.SelectedItem;
            if (item != null)
            {
                item.Selected = false;
                using (Graphics g = CreateGraphics()) item.Render(g, item.Bounds);
                ISmsListItem smslistitem = item.Value as ISmsListItem;
                FormMain.chosensmsmessage = smslistitem.Smsmessage;
                MySmsContact contact = null;
                // A row without a resolved contact gets a contact built from the sender of its
                // message.
                if (smslistitem.Contact != null)
                {
                    contact = new MySmsContact(smslistitem.Contact, smslistitem.Image);
                }
                else
                {
                    contact = new MySmsContact(smslistitem.Smsmessage.Sender);
                }
                FormMain.Chosencontacts.Add(contact);
                // FormDetails reads FormMain.chosensmsmessage and Chosencontacts, so both are set
                // before the push.
                FormMain.fs.Push(typeof(FormDetails));
            }
        }
        private void smscollection_SmsListChanged(object sender, EventArgs e)
        {
            RetrieveSmsInbox();
        }
        private void smscollection_SmsRecieved(object sender, EventArgs e)
        {          
                RetrieveSmsInbox();           
        }
 
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
                components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion
        #region Designer generated
        /// <summary>
        /// Creates the four menu items and the list. The Minimize item gets no text here, and
        /// Startup overwrites all four texts anyway.
        /// </summary>
        public override void InitializeComponent()
        {
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItemAbout = new System.Windows.Forms.MenuItem();
            this.menuItemDeleteAll = new System.Windows.Forms.MenuItem();
            this.menuItemExit = new System.Windows.Forms.MenuItem();
            this.menuItemMinimize = new System.Windows.Forms.MenuItem();
            this.klcInboxMessages = new KListControl();
			this.SuspendLayout();
        
        //
        // menuItemAbout
        //
        this.menuItemAbout.Text = "About";
        //
        // menuItemDeleteAll
        //
        this.menuItemDeleteAll.Text = "Delete all";
        //
        // menuItemExit
        //
        this.menuItemExit.Text = "Exit";
        //
        // klcInboxMessages
        //
        this.klcInboxMessages.Location = new System.Drawing.Point(0, 0);
			this.klcInboxMessages.Name = "klcInboxMessages";
			this.klcInboxMessages.Size = new System.Drawing.Size(240, 266);
			this.klcInboxMessages.TabIndex = 0;
            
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
    }
}
