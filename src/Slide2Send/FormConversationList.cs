/*
 * Shows the messages of the conversation held in FormMain.chosenconversation, using a list control
 * built in the constructor. The left menu button pops this form off the shared FormStack. The
 * right menu button asks for confirmation, then deletes every listed message from
 * FormMain.Smscollection and pops. Selecting a row highlights it, and two seconds later the row's
 * message and a contact are stored in FormMain before FormDetails is pushed. RefillControls
 * rebuilds the list only when FormMain.repopulate is set.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
namespace Slide2Send
{
	public class FormConversationList : Slide2SendForm
	{
		#region Interface components

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private SmsCollectionListControl klcInboxMessages;

		
		
        #endregion
        #region Startup/Cleanup methods

        public FormConversationList()
		{
			// The list is created here because InitializeComponent only adds it to Controls.
			// FormStack.Preload calls InitializeComponent after construction, so the field must
			// already be set by then. Rows are 80 pixels tall on VGA screens and 40 otherwise.
			klcInboxMessages=new SmsCollectionListControl(FormMain.chosenconversation.GroupedItems,new Size(this.Width,this.Height), (ResizeServices.ScreenIsVga) ? 80 : 40);
		}

        protected override void Startup()
        {
            this.MenuBar.LeftMenu = Languagesettings.Language.Back;
            this.MenuBar.ButtonLeftClicked+= new MenuBar.ButtonLeftHandler(MenuBar_ButtonLeftClicked);
            this.MenuBar.RightMenu = Languagesettings.Language.DeleteAll;
            this.MenuBar.ButtonRightClicked += new MenuBar.ButtonRightHandler(MenuBar_ButtonRightClicked);
            this.klcInboxMessages.SelectedItemChanged += new EventHandler(klcInboxMessages_SelectedItemChanged);
			this.klcInboxMessages.Location=new System.Drawing.Point(0,0);
        }

		private void MenuBar_ButtonRightClicked(object sender, EventArgs e)
		{
			DialogResult result =System.Windows.Forms.MessageBox.Show(Languagesettings.Language.AreYouSure,Languagesettings.Language.DeleteAllMessages, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
			if(result ==DialogResult.Yes)
			{
				System.Collections.Generic.List<MySmsMessage> sellist= new System.Collections.Generic.List<MySmsMessage>();
				// Collects the message of every row in the list, not just the selected one.
				foreach(KListControl.IKListItem curitem in klcInboxMessages.GetItems())
					sellist.Add((curitem.Value as ISmsListItem).Smsmessage);
				FormMain.Smscollection.Delete(sellist);
				
				// Returns to the form below once the messages are gone.
				FormMain.fs.Pop(1);
			}
		}

		private void MenuBar_ButtonLeftClicked(object sender, EventArgs e)
		{
			FormMain.fs.Pop(1);
		}

		private void klcInboxMessages_SelectedItemChanged(object sender, EventArgs e)
        {
            KListControl.IKListItem item = this.klcInboxMessages.SelectedItem;
            if (item != null)
            {
                item.SelectedItemColor = SettingsService.HexStringToColor(Colorsettings.SelectedItemColor);
                // Each selection gets its own timer. The highlight color set above stays visible
                // for the two seconds before timer_Tick navigates.
                Timer t = new Timer();
                t.Interval = (int)(new TimeSpan(0, 0, 2).TotalMilliseconds);
                t.Tick += new EventHandler(timer_Tick);
                t.Enabled = true;

            }
        }
        protected override void ResizeForm()
        {
            klcInboxMessages.Width = Width;
            klcInboxMessages.Height = Height;
            klcInboxMessages.ItemHeight = (ResizeServices.ScreenIsVga) ? 80 : 40;
        }


        protected override void SetColors()
        {
            klcInboxMessages.BackColor = SettingsService.HexStringToColor(Colorsettings.ListBackgroundColor);
            klcInboxMessages.ForeColor = SettingsService.HexStringToColor(Colorsettings.ListFontColor);

        }
        private void timer_Tick(object sender, EventArgs e)
        {
            ((System.Windows.Forms.Timer)sender).Enabled = false;
            // The selection is read again at tick time. If it was cleared meanwhile, nothing
            // happens.
            KListControl.IKListItem item = this.klcInboxMessages.SelectedItem;
            if (item != null)
            {
                item.Selected = false;
                // Draws the row unselected at once, before the next form is pushed.
                using (Graphics g = CreateGraphics()) item.Render(g, item.Bounds);
                ISmsListItem smslistitem = item.Value as ISmsListItem;
                FormMain.chosensmsmessage = smslistitem.Smsmessage;
                MySmsContact contact = null;
                // A row without a resolved contact gets a contact built from the message's sender.
                if (smslistitem.Contact != null)
                {
                    contact = new MySmsContact(smslistitem.Contact, smslistitem.Image);
                }
                else
                {
                    contact = new MySmsContact(smslistitem.Smsmessage.Sender);
                }
                FormMain.Chosencontacts.Add(contact);
                FormMain.fs.Push(typeof(FormDetails));
            }
        }
		public override void RefillControls()
		{
			// Without the flag, the list keeps the rows it was built with.
			if(FormMain.repopulate)
				klcInboxMessages.RepopulateList(FormMain.chosenconversation.GroupedItems);
				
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
        public override void InitializeComponent()
        {
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.SuspendLayout();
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
