/*
 * Lists the SMS store's folders taken from FormMain.Smscollection.Folders, one row each, with an
 * icon loaded from "UI/<key>.png" beside the running assembly. Selecting a row recolors and
 * redraws it, stores its text in FormMain.chosenfolder and starts a two-second timer. On the
 * timer's tick the form pushes FormFolderList onto the FormMain.fs stack. The left menu button and
 * a left-to-right slide both pop one form, returning to the previous screen.
 */
using System;
using KenComponents;
using System.Drawing;
using System.Threading;
using Microsoft.WindowsMobile.Forms;
using Microsoft.WindowsMobile.Status;
using MAPIdotnet;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.WindowsMobile.PocketOutlook;
using System.Reflection;

namespace Slide2Send
{
    public class FormFolders : Slide2SendForm
    {
        #region Properties

        #endregion

        #region Fields

        private KListControl klcInboxMessages;
        /// <summary>
        /// This refers to the collection's own dictionary. Its keys are the fixed folder names,
        /// which also serve as icon file names.
        /// </summary>
        private Dictionary<string, IMAPIFolder> folders;
        private ContactFolder contacts;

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
            this.klcInboxMessages = new KListControl();
            this.SuspendLayout();
            // 
            // klcInboxMessages
            // 
            this.klcInboxMessages.Location = new System.Drawing.Point(0, 0);
            this.klcInboxMessages.Name = "klcInboxMessages";
            this.klcInboxMessages.Size = new System.Drawing.Size(240, 266);
            this.klcInboxMessages.TabIndex = 5;
            this.klcInboxMessages.SelectedItemChanged += new System.EventHandler(this.klcInboxMessages_SelectedItemChanged);
            // 
            // FormFolders
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.klcInboxMessages);
            this.Name = "FormFolders";
            this.ResumeLayout(false);

        }

        #endregion

        #region Constructors

        public FormFolders()
        {
        }

        #endregion

        #region Overrides

        protected override void Startup()
        {
            folders = FormMain.Smscollection.Folders;
            // The session's contacts are kept in a field that nothing reads.
            contacts = new OutlookSession().Contacts;

            this.MenuBar.LeftMenu = Languagesettings.Language.Back;
            this.MenuBar.ButtonLeftClicked += new MenuBar.ButtonLeftHandler(MenuBar_ButtonLeftClicked);

            klcInboxMessages.SlideLeftToRightChanged += new KListControl.SlideLeftToRightHandler(klcInboxMessages_SlideLeftToRightChanged);
            // The folders are filled only after the dictionary has been read and the events wired.
            FillFolders();
        }

        protected override void ResizeForm()
        {
            klcInboxMessages.Width = this.Width;
            klcInboxMessages.Height = this.Height;
            // Each row is a fifth of the client height, so five rows fill the screen. For example,
            // 268 / 5 gives 53 pixels using integer division.
            klcInboxMessages.ItemHeight = this.ClientRectangle.Height / 5;
        }

        protected override void SetColors()
        {
            this.BackColor = SettingsService.HexStringToColor(Colorsettings.FormColor);
            this.klcInboxMessages.BackColor = SettingsService.HexStringToColor(Colorsettings.ListBackgroundColor);
            this.klcInboxMessages.ForeColor = SettingsService.HexStringToColor(Colorsettings.ListFontColor);
        }

        void klcInboxMessages_SlideLeftToRightChanged(object sender, EventArgs e)
        {
            FormMain.fs.Pop(1);
        }

        void menuItem1_Click(object sender, EventArgs e)
        {
            FormMain.fs.Pop(1);
        }

        void FillFolders()
        {
            // Rows are numbered in dictionary order and used as YIndex. Every item sits in column
            // 0.
            int row = 0;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                foreach (KeyValuePair<string, IMAPIFolder> pair in folders)
                {
                    // For the key "Inbox" this loads UI/Inbox.png from the application directory.
                    // If the file is missing, the Bitmap constructor throws, and the rows added so
                    // far remain.
                    Image image = new Bitmap(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                               "UI/" + pair.Key + ".png"));
                    // A row shows the folder's DisplayName and carries the folder itself as its
                    // value.
                    KListItem listitem = new KListItem(klcInboxMessages, pair.Value.DisplayName, pair.Value, image, Guid.Empty);
                    listitem.XIndex = 0;
                    listitem.YIndex = row;
                    klcInboxMessages.AddItem(listitem);
                    row++;
                }
            }
            finally
            {
                // This runs even when loading an icon fails, so the cursor is always restored and
                // the list is always redrawn.
                Cursor.Current = Cursors.Default;
                klcInboxMessages.Refresh();
            }
        }

        void klcInboxMessages_SelectedItemChanged(object sender, EventArgs e)
        {
            KListControl.IKListItem listItem = klcInboxMessages.SelectedItem;

            if (listItem != null)
            {
                listItem.SelectedItemColor = SettingsService.HexStringToColor(Colorsettings.SelectedItemColor);
                using (Graphics g = this.CreateGraphics()) listItem.Render(g, listItem.Bounds);
                // chosenfolder receives the displayed DisplayName, not the dictionary key.
                FormMain.chosenfolder = listItem.Text;
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                timer.Interval = (int)TimeSpan.FromSeconds(2).TotalMilliseconds;
                timer.Tick += new EventHandler(timer_Tick);
                timer.Enabled = true;
            }
        }

        /// <summary>
        /// The timer disables itself so it fires once. FormFolderList is pushed before the
        /// selection is cleared, and the item is then redrawn unhighlighted.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            ((System.Windows.Forms.Timer)sender).Enabled = false;
            KListControl.IKListItem listItem = klcInboxMessages.SelectedItem;
            FormMain.fs.Push(typeof(FormFolderList));
            listItem.Selected = false;
            using (Graphics g = this.CreateGraphics()) listItem.Render(g, listItem.Bounds);
        }

        void MenuBar_ButtonLeftClicked(object sender, EventArgs e)
        {
            FormMain.fs.Pop(1);
        }

        #endregion
    }
}
