/*
 * Provides the harness every screen test derives from. The constructor gives each test its own
 * temporary copy of the sample device and points the program at it through an environment
 * variable; Dispose stops forms left on the stack and deletes the copy. Start builds the form
 * stack, and Top pumps messages until the wanted screen is frontmost in the X server's stacking
 * order. The input helpers reach the controls' protected mouse handlers and private menu by
 * reflection. Answer must be called before any action that opens a modal box, because that action
 * blocks until the box is answered.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Slide2Send.Tests
{
    /// <summary>
    /// Drives the program as a user of the phone would: a fresh copy of the sample device, the
    /// start of FormMain, taps and slides on the screens, and answers to message boxes.
    /// </summary>
    public abstract class Phone : IDisposable
    {
        /// <summary>
        /// This is the path of this test's private device copy, and Lines reads files from it.
        /// </summary>
        protected string Device;

        protected Phone()
        {
            // A GUID in the folder name keeps each test's copy apart.
            Device = Path.Combine(Path.GetTempPath(), "slide2send-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Device);
            // The sample files come from the device folder beside the test assembly, so tests may
            // change their copies freely.
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "device")))
                File.Copy(file, Path.Combine(Device, Path.GetFileName(file)));
            // The variable is process wide, which works only because the assembly attribute above
            // disables parallel tests.
            Environment.SetEnvironmentVariable("SLIDE2SEND_DEVICE", Device);
            // Chosencontacts is static and would otherwise carry contacts chosen in an earlier
            // test.
            FormMain.Chosencontacts.Clear();
        }

        public void Dispose()
        {
            // Stop is called only when the shared stack exists and still holds forms; the folder
            // is deleted either way.
            if (FormMain.fs != null && FormMain.fs.Count > 0)
                FormMain.fs.Stop();
            Directory.Delete(Device, true);
        }

        /// <summary>
        /// What FormMain.Main does, up to its message loop.
        /// </summary>
        protected static T Start<T>(bool conversationmode) where T : Slide2SendForm
        {
            // The flag selects grouped conversations or single messages for the whole collection.
            FormMain.Smscollection = new SmsCollection(conversationmode);
            FormMain.fs = new FormStack();
            FormMain.fs.Push(typeof(T));
            return Top<T>();
        }

        protected static void Pump(Func<bool> until, int milliseconds = 5000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Returns when until is true or after the timeout, by default 5000 ms, without
            // failing, so callers assert afterwards; the 10 ms sleep keeps the loop from spinning.
            while (!until() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        protected static T Visible<T>() where T : Form
        {
            // Application.OpenForms also lists hidden forms, so only shown ones are kept.
            return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
        }

        [DllImport("libX11")]
        private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11")]
        private static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11")]
        private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
        [DllImport("libX11")]
        private static extern int XFree(IntPtr data);
        [DllImport("libX11")]
        private static extern int XCloseDisplay(IntPtr display);

        /// <summary>
        /// The shown screen whose window lies highest in the X server's stacking order.
        /// </summary>
        protected static Slide2SendForm Front()
        {
            // A null name opens the default display.
            IntPtr display = XOpenDisplay(IntPtr.Zero);
            try
            {
                IntPtr root, parent, children;
                int count;
                // XQueryTree lists the root's children bottom first, so a higher index means
                // nearer the front.
                XQueryTree(display, XDefaultRootWindow(display), out root, out parent, out children, out count);
                IntPtr[] order = new IntPtr[count];
                if (count > 0)
                    Marshal.Copy(children, order, 0, count);
                XFree(children);
                return Application.OpenForms.OfType<Slide2SendForm>().Where(f => f.Visible).OrderBy(f =>
                {
                    // Each form is ranked by where its window's parent sits among the root's
                    // children; a parent not found gives -1 and sorts lowest.
                    XQueryTree(display, f.Handle, out root, out parent, out children, out count);
                    XFree(children);
                    return Array.IndexOf(order, parent);
                }).LastOrDefault();
            }
            finally
            {
                // The display is closed even when a query throws.
                XCloseDisplay(display);
            }
        }

        /// <summary>
        /// Waits for the screen to be shown on top, as after the highlight's delay.
        /// </summary>
        protected static T Top<T>() where T : Form
        {
            // If another screen is still in front after the five-second wait, the assertion fails.
            Pump(() => Front() is T);
            T form = Front() as T;
            Assert.NotNull(form);
            return form;
        }

        protected static KListControl List(Form form)
        {
            // Uses the first list control on the form and throws if there is none.
            return form.Controls.OfType<KListControl>().First();
        }

        protected static List<string> Rows(Form form)
        {
            return List(form).GetItems().Select(item => item.Text).ToList();
        }

        protected static List<MySmsMessage> Messages(Form form)
        {
            // Each item's Value must implement ISmsListItem, or the cast throws.
            return List(form).GetItems().Select(item => ((ISmsListItem)item.Value).Smsmessage).ToList();
        }

        protected static void Mouse(Control control, string handler, int x, int y)
        {
            // The handlers are protected, so they are invoked directly with a left-button event
            // and no real input passes through.
            control.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        protected static void Tap(Control control, int row)
        {
            // Aims 5 pixels below the row's top edge: for example, row 3 with an item height of 40
            // gives y = 125.
            int y = row * List((Form)control.TopLevelControl).ItemHeight + 5;
            Mouse(control, "OnMouseDown", 100, y);
            Mouse(control, "OnMouseUp", 100, y);
        }

        protected static void Tap(Form form, int row)
        {
            Tap(List(form), row);
        }

        protected static void Slide(Control control, int fromX, int toX, int y = 10)
        {
            // Down, one move and up at the same y make a horizontal drag of toX minus fromX.
            Mouse(control, "OnMouseDown", fromX, y);
            Mouse(control, "OnMouseMove", toX, y);
            Mouse(control, "OnMouseUp", toX, y);
        }

        /// <summary>
        /// The menu bar's first button acts as the left key and its second as the right key.
        /// </summary>
        protected static void LeftKey(Slide2SendForm form)
        {
            ((Button)form.MenuBar.Controls[0]).PerformClick();
        }

        protected static void RightKey(Slide2SendForm form)
        {
            ((Button)form.MenuBar.Controls[1]).PerformClick();
        }

        protected static void Menu(Slide2SendForm form, string text)
        {
            // The right menu is a private MenuBar field; items match on exact text, so tests pass
            // the language strings.
            ContextMenu menu = (ContextMenu)typeof(MenuBar).GetField("rightMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form.MenuBar);
            menu.MenuItems.Cast<MenuItem>().First(item => item.Text == text).PerformClick();
        }

        /// <summary>
        /// Answers the next message box; its caption is kept in Question.
        /// </summary>
        protected static void Answer(DialogResult answer)
        {
            // A WinForms timer ticks on the UI thread, which keeps running while the modal box
            // runs its own message loop.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                // Polls every 50 ms for a shown modal form, then disposes itself so it answers
                // only one box; setting DialogResult closes that box.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                if (box != null)
                {
                    timer.Dispose();
                    Question = box.Text;
                    box.DialogResult = answer;
                }
            };
            timer.Start();
        }

        /// <summary>
        /// The field is static so the timer delegate in Answer can set it.
        /// </summary>
        protected static string Question;

        protected string[] Lines(string folder)
        {
            return File.ReadAllLines(Path.Combine(Device, folder));
        }
    }
}
