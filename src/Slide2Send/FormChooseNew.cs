/*
 * Writes a new SMS to the number of the last contact in FormMain.Chosencontacts, or to a number
 * typed in its place. The sliding button decides what happens: a slide to the right checks both
 * fields and sends through SmsMessage.Send, and any other outcome leaves without sending. Startup
 * and RefillControls both refill the fields through NewMessage.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsMobile.PocketOutlook;

namespace Slide2Send
{
    /// <summary>
    /// A new message to the number of the last chosen contact (which may be changed). Sliding
    /// the button to the green right sends it, to the red left cancels.
    /// </summary>
    public class FormChooseNew : Slide2SendForm
    {
        private Label lblNumber;
        private TextBox tbNumber;
        private Label lblMessage;
        private TextBox tbMessage;
        private SlidingButton sbSend;

        public override void InitializeComponent()
        {
            this.lblNumber = new Label();
            this.tbNumber = new TextBox();
            this.lblMessage = new Label();
            this.tbMessage = new TextBox();
            this.sbSend = new SlidingButton();
            this.SuspendLayout();
            this.lblNumber.Location = new Point(4, 4);
            this.lblNumber.Size = new Size(232, 18);
            this.tbNumber.Location = new Point(4, 22);
            this.tbNumber.Size = new Size(232, 22);
            this.lblMessage.Location = new Point(4, 50);
            this.lblMessage.Size = new Size(232, 18);
            this.tbMessage.Location = new Point(4, 68);
            this.tbMessage.Size = new Size(232, 170);
            this.tbMessage.Multiline = true;
            this.tbMessage.ScrollBars = ScrollBars.Vertical;
            this.sbSend.Location = new Point(0, 250);
            this.ClientSize = new Size(240, 320);
            this.Controls.Add(this.lblNumber);
            this.Controls.Add(this.tbNumber);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.tbMessage);
            this.Controls.Add(this.sbSend);
            this.Name = "FormChooseNew";
            this.ResumeLayout(false);
        }

        protected override void Startup()
        {
            this.MenuBar.LeftMenu = Languagesettings.Language.Back;
            this.MenuBar.ButtonLeftClicked += new MenuBar.ButtonLeftHandler(MenuBar_ButtonLeftClicked);
            this.lblNumber.Text = Languagesettings.Language.To;
            this.lblMessage.Text = Languagesettings.Language.Message;
            this.sbSend.ButtonLeftOrRightChanged += new SlidingButton.ButtonLeftOrRightHandler(sbSend_ButtonLeftOrRightChanged);
            NewMessage();
        }

        public override void RefillControls()
        {
            NewMessage();
        }

        protected override void SetColors()
        {
            this.BackColor = SettingsService.HexStringToColor(Colorsettings.FormColor);
        }

        /// <summary>
        /// Takes the last contact, the one the calling screen added. An empty list leaves the
        /// number blank. The message text is always cleared, so a refill discards any draft.
        /// </summary>
        private void NewMessage()
        {
            int count = FormMain.Chosencontacts.Count;
            tbNumber.Text = (count > 0) ? FormMain.Chosencontacts[count - 1].Number : string.Empty;
            tbMessage.Text = string.Empty;
        }

        private void sbSend_ButtonLeftOrRightChanged(object sender, ButtonLeftOrRightEventArgs e)
        {
            // Only a right slide sends. A left slide skips this block and reaches the Pop, which
            // cancels.
            if (e.Right)
            {
                // Trimming turns a number of only spaces, such as "  ", into "", so it fails the
                // check below.
                string number = tbNumber.Text.Trim();
                if (number.Length == 0 || tbMessage.Text.Length == 0)
                {
                    // The number is tested first, so with both fields empty only NoNumber is
                    // shown. The return keeps the screen open with its text intact.
                    MessageBox.Show((number.Length == 0) ? Languagesettings.Language.NoNumber : Languagesettings.Language.NoText,
                        Languagesettings.Language.NewMessage);
                    return;
                }
                new SmsMessage(number, tbMessage.Text).Send();
            }
            FormMain.fs.Pop(1);
        }

        private void MenuBar_ButtonLeftClicked(object sender, EventArgs e)
        {
            FormMain.fs.Pop(1);
        }
    }
}
