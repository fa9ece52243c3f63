/*
 * Builds a bottom-docked bar of two buttons that split its width between them, and turns their
 * clicks into the bar's own events, with the bar as sender. The right button shows rightMenu once
 * items have been added, and raises ButtonRightClicked only while that menu is empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Slide2Send
{
    /// <summary>
    /// The two soft keys at the bottom of a screen. The right key opens its menu items where it
    /// has any, else it raises ButtonRightClicked.
    /// </summary>
    public class MenuBar : Panel
    {
        public delegate void ButtonLeftHandler(object sender, EventArgs e);
        public delegate void ButtonRightHandler(object sender, EventArgs e);
        public event ButtonLeftHandler ButtonLeftClicked;
        public event ButtonRightHandler ButtonRightClicked;

        private Button buttonLeft = new Button();
        private Button buttonRight = new Button();
        private ContextMenu rightMenu = new ContextMenu();

        public MenuBar()
        {
            Dock = DockStyle.Bottom;
            // Twice as tall on a VGA screen: 52 instead of 26.
            Height = ResizeServices.ScreenIsVga ? 52 : 26;
            buttonLeft.Dock = DockStyle.Left;
            buttonRight.Dock = DockStyle.Right;
            buttonLeft.Click += new EventHandler(buttonLeft_Click);
            buttonRight.Click += new EventHandler(buttonRight_Click);
            Controls.Add(buttonLeft);
            Controls.Add(buttonRight);
        }

        public string LeftMenu
        {
            get { return buttonLeft.Text; }
            set { buttonLeft.Text = value; }
        }

        public string RightMenu
        {
            get { return buttonRight.Text; }
            set { buttonRight.Text = value; }
        }

        /// <summary>
        /// Items are appended to those already there, and nothing here removes them. After the
        /// first non-empty call, the right key only opens the menu.
        /// </summary>
        public void AddRightMenuItems(MenuItem[] items)
        {
            rightMenu.MenuItems.AddRange(items);
        }

        protected override void OnResize(EventArgs e)
        {
            // The right button takes the remainder so an odd width is fully covered: a width of
            // 241 gives 120 and 121.
            buttonLeft.Width = Width / 2;
            buttonRight.Width = Width - buttonLeft.Width;
            base.OnResize(e);
        }

        private void buttonLeft_Click(object sender, EventArgs e)
        {
            if (ButtonLeftClicked != null)
                ButtonLeftClicked(this, e);
        }

        private void buttonRight_Click(object sender, EventArgs e)
        {
            if (rightMenu.MenuItems.Count > 0)
                rightMenu.Show(buttonRight, new Point(0, 0));
            else if (ButtonRightClicked != null)
                ButtonRightClicked(this, e);
        }
    }
}
