/*
 * Shows FormMain.chosensmsmessage in full under the last contact in FormMain.Chosencontacts, which
 * the calling screen must have added before pushing this one. An unread message is marked read,
 * both on itself and through FormMain.Smscollection. The right key deletes the message after a
 * question.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Slide2Send
{
    /// <summary>
    /// Shows FormMain.chosensmsmessage whole under its contact, the last of
    /// FormMain.Chosencontacts, and marks it read. The right key deletes it after a question.
    /// </summary>
    public class FormDetails : Slide2SendForm
    {
        private PictureBox pbContact;
        private Label lblContact;
        private Label lblTime;
        private TextBox tbMessage;

        public override void InitializeComponent()
        {
            this.pbContact = new PictureBox();
            this.lblContact = new Label();
            this.lblTime = new Label();
            this.tbMessage = new TextBox();
            this.SuspendLayout();
            this.pbContact.Location = new Point(4, 4);
            this.pbContact.Size = new Size(40, 40);
            this.pbContact.SizeMode = PictureBoxSizeMode.StretchImage;
            this.lblContact.Location = new Point(48, 4);
            this.lblContact.Size = new Size(188, 20);
            this.lblContact.Font = new Font(this.Font, FontStyle.Bold);
            this.lblTime.Location = new Point(48, 24);
            this.lblTime.Size = new Size(188, 20);
            this.tbMessage.Location = new Point(4, 48);
            this.tbMessage.Size = new Size(232, 236);
            this.tbMessage.Multiline = true;
            this.tbMessage.ReadOnly = true;
            this.tbMessage.ScrollBars = ScrollBars.Vertical;
            this.ClientSize = new Size(240, 320);
            this.Controls.Add(this.pbContact);
            this.Controls.Add(this.lblContact);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.tbMessage);
            this.Name = "FormDetails";
            this.ResumeLayout(false);
        }

        protected override void Startup()
        {
            this.MenuBar.LeftMenu = Languagesettings.Language.Back;
            this.MenuBar.ButtonLeftClicked += new MenuBar.ButtonLeftHandler(MenuBar_ButtonLeftClicked);
            this.MenuBar.RightMenu = Languagesettings.Language.Delete;
            this.MenuBar.ButtonRightClicked += new MenuBar.ButtonRightHandler(MenuBar_ButtonRightClicked);
            ShowMessage();
        }

        public override void RefillControls()
        {
            ShowMessage();
        }

        protected override void SetColors()
        {
            this.BackColor = SettingsService.HexStringToColor(Colorsettings.FormColor);
        }

        private void ShowMessage()
        {
            MySmsMessage message = FormMain.chosensmsmessage;
            // This is the last contact, not the first, because each screen appends the one it
            // hands on.
            MySmsContact contact = FormMain.Chosencontacts[FormMain.Chosencontacts.Count - 1];
            pbContact.Image = contact.Image;
            lblContact.Text = contact.Name;
            // The "g" format gives the short date and short time of the current culture.
            lblTime.Text = message.Recieved.ToString("g");
            // A multiline TextBox breaks lines only on Environment.NewLine, so bare "\n" breaks
            // are converted.
            tbMessage.Text = message.Subject.Replace("\n", Environment.NewLine);
            // An empty selection at 0 puts the caret at the start, so no text is highlighted.
            tbMessage.Select(0, 0);
            // The collection is told only on the first view, so a message that is already read is
            // not reported again.
            if (!message.Read)
            {
                message.SetRead(true);
                FormMain.Smscollection.Read(message);
            }
        }

        private void MenuBar_ButtonLeftClicked(object sender, EventArgs e)
        {
            FormMain.fs.Pop(1);
        }

        private void MenuBar_ButtonRightClicked(object sender, EventArgs e)
        {
            // Button2 makes No the default, so a stray confirm keeps the message.
            DialogResult result = MessageBox.Show(Languagesettings.Language.AreYouSure, Languagesettings.Language.DeleteMessage,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (result == DialogResult.Yes)
            {
                FormMain.Smscollection.Delete(FormMain.chosensmsmessage);
                FormMain.fs.Pop(1);
            }
        }
    }
}
