using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Slide2Send
{
    /// <summary>
    /// Base of every screen: a window of the phone screen's size with the soft keys (MenuBar) at
    /// its bottom. FormStack creates each screen once, loads its data, builds its controls, waits
    /// for threadRunning and then populates it. Closing the window goes back one screen.
    /// </summary>
    public class Slide2SendForm : Form
    {
        public ManualResetEvent threadRunning = new ManualResetEvent(false);
        private MenuBar menuBar = new MenuBar();

        public new event FormClose FormClosed;

        public Slide2SendForm()
        {
            Text = "Slide2Send";
            StartPosition = FormStartPosition.Manual;
            Location = new Point(0, 0);
        }

        public MenuBar MenuBar
        {
            get { return menuBar; }
        }

        public virtual void InitializeComponent()
        {
        }

        /// <summary>
        /// Loads what the screen needs before its controls are built and signals threadRunning.
        /// </summary>
        public void LoadData()
        {
            threadRunning.Set();
        }

        /// <summary>
        /// Adds the soft keys, runs Startup and SetColors, then sizes the screen and its controls;
        /// the soft keys keep the bottom of the screen.
        /// </summary>
        public void Populate()
        {
            Controls.Add(menuBar);
            menuBar.BringToFront();
            Startup();
            SetColors();
            ClientSize = new Size(ResizeServices.Width, ResizeServices.Height);
            ResizeForm();
            foreach (Control control in Controls)
            {
                if (control != menuBar)
                    control.Bounds = Rectangle.Intersect(control.Bounds, new Rectangle(0, 0, ClientSize.Width, ClientSize.Height - menuBar.Height));
            }
        }

        protected virtual void Startup()
        {
        }

        protected virtual void ResizeForm()
        {
        }

        protected virtual void SetColors()
        {
        }

        /// <summary>
        /// Shows the current choice again when a cached screen comes back to the top.
        /// </summary>
        public virtual void RefillControls()
        {
        }

        /// <summary>
        /// A screen that is shown again comes on top of the others, as on the phone, once its window
        /// is on screen.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
                BeginInvoke(new MethodInvoker(BringToFront));
            base.OnVisibleChanged(e);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = true;
            if (FormClosed != null)
                FormClosed();
        }
    }
}
