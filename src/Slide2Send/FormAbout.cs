/*
 * Shows the program's name and the running assembly's version, centred on a fixed 240 by 320
 * layout, with the form colour taken from Colorsettings.FormColor and one Back key.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Slide2Send
{
    /// <summary>
    /// The program's name and version.
    /// </summary>
    public class FormAbout : Slide2SendForm
    {
        private Label lblAbout;

        public override void InitializeComponent()
        {
            this.lblAbout = new Label();
            this.SuspendLayout();
            this.lblAbout.Location = new Point(0, 40);
            this.lblAbout.Size = new Size(240, 80);
            this.lblAbout.TextAlign = ContentAlignment.MiddleCenter;
            this.lblAbout.Text = "Slide2Send" + Environment.NewLine + Languagesettings.Language.Version + " "
                + Assembly.GetExecutingAssembly().GetName().Version.ToString();
            this.ClientSize = new Size(240, 320);
            this.Controls.Add(this.lblAbout);
            this.Name = "FormAbout";
            this.ResumeLayout(false);
        }

        protected override void Startup()
        {
            this.MenuBar.LeftMenu = Languagesettings.Language.Back;
            this.MenuBar.ButtonLeftClicked += new MenuBar.ButtonLeftHandler(MenuBar_ButtonLeftClicked);
        }

        protected override void SetColors()
        {
            this.BackColor = SettingsService.HexStringToColor(Colorsettings.FormColor);
        }

        private void MenuBar_ButtonLeftClicked(object sender, EventArgs e)
        {
            // Back leaves through FormMain.fs.Pop(1), as the other screens' Back keys do.
            FormMain.fs.Pop(1);
        }
    }
}
