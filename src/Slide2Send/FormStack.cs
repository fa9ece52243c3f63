/*
 * Keeps every form created for the application cached in the CollectionBase list. A separate
 * ArrayList of type names serves as the navigation stack, and its last entry is the form on top.
 * Push reuses a cached form with the same type name, or creates one through Preload, then records
 * the name. Pop drops names, refills and shows the form now on top, and hides the rest. If a pop
 * would empty the stack, it calls Stop instead. Run pumps Windows messages until the cache is
 * empty, so Stop, which disposes and clears every form, ends it.
 */
using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
namespace Slide2Send
{
    public class FormStack:System.Collections.CollectionBase
    {
        public delegate void StopHandler(object sender, EventArgs e);
        public event StopHandler StopChanged;

        protected virtual void OnStopChanged(EventArgs e)
        {
            if (this.StopChanged != null)
            {
                this.StopChanged(this, e);
            }
        }    
        /// <summary>
        /// Uses a do-while loop, so messages are pumped at least once even if no form exists yet.
        /// </summary>
        public void Run()
        {
            do
            {
                Application.DoEvents();
            } while (this.InnerList.Count > 0);
        }
        public void Stop()
        {
            foreach (Slide2SendForm f in List)
            {
                f.Dispose();
            }
            List.Clear();
            OnStopChanged(new EventArgs());
        }
        //pushes a formobject onto the stack
        public void Push(System.Type FormType)
        {
            // Holds the lock on this instance for the whole push. Both the reuse path and the
            // create path release it.
            Monitor.Enter(this);
            foreach (Slide2SendForm f in List)
            {
                // Forms are matched by short type name only. A name can appear several times on
                // the stack, but only one form per name is cached.
                if (f.GetType().Name.Equals(FormType.Name))
                {
                    f.RefillControls();
                    f.Visible = true;
                    stack.Add(FormType.Name);                    
                    Monitor.Exit(this);
                    return;
                }
            }
            Slide2SendForm form = Preload(FormType);
         form.Visible = true;
            // A form closing itself pops one entry through form_FormClosed.
            form.FormClosed += new FormClose(form_FormClosed);
            stack.Add(FormType.Name);
            Monitor.Exit(this);
        }
        //preloads a form
        public Slide2SendForm Preload(System.Type FormType)
        {
            // Runs the steps in a fixed order: construct, LoadData, InitializeComponent, wait on
            // threadRunning, then Populate. The call blocks until the form's threadRunning handle
            // is signaled.
            Slide2SendForm form = (Slide2SendForm)Activator.CreateInstance(FormType);
            
                form.LoadData();
            
            form.InitializeComponent();
            form.threadRunning.WaitOne();
            form.Populate();
            form.MinimizeBox = false;
            List.Add(form);
            return form;
        }
        //pops a number of forms off the stack
        public void Pop(uint FormsToPop)
        {
            // If the pop would leave no entries, the stack is not trimmed; every form is stopped
            // instead. For example, Pop(2) on a two-entry stack calls Stop, while Pop(1) on a
            // three-entry stack leaves two entries with the second on top.
            if (stack.Count <= FormsToPop)
            {
                Stop();
                return;
            }            
            for (int i = 0; i < FormsToPop; i++)
            {
                stack.RemoveAt(stack.Count - 1);
            }            
			        foreach (Slide2SendForm f in List)
					{

						// The cached form whose type name matches the new top is refilled and
						// shown. Every other form is hidden.
						if (f.GetType().Name.Equals(stack[stack.Count - 1].ToString()))
						{
                  
						   f.RefillControls();
                           f.Visible = true;
						}
						else
						{
							f.Hide();
						}
               }            
        }
        //pops forms until the top is at the startform
        public void PopToStartForm()
        {
            // Leaves exactly one entry. A one-entry stack gives Pop(0), which only refreshes the
            // top. An empty stack makes -1 wrap to 4294967295 as uint, so Pop calls Stop.
            Pop((uint)(stack.Count -1));
        }
        //handler for when a form is closed
        private void form_FormClosed()
        {
            Pop(1);
        }
        //gets the forms and the stack in string form, for debugging purpose
        public override string ToString()
        {
            // Lists the number of cached forms, then the stack from top to bottom.
            string ret = "There are " + List.Count.ToString() + " forms cached" + "\r\n";
            ret += "Stack contents:";
            for (int i = stack.Count - 1; i >= 0; i--)
            {
                ret += "\r\n" + stack[i].ToString();
            }
            return ret;
        }
        public void MinimizeAll()
        {
            PopToStartForm();
            foreach (Slide2SendForm form in List)
            {
                if (form.Name.Equals("FormMain"))
                {
                    // The form named "FormMain" is minimized. Every other cached form is hidden.
                    ResizeServices.ShowWindow(form.Handle, ResizeServices.SW_MINIMIZED);
                }
                else
                {
                    form.Hide();
                }
            }
        }
        #region Instance members
        /// <summary>
        /// Holds the type names in push order, with the top at the end.
        /// </summary>
        ArrayList stack= new ArrayList();
        #endregion
    }
}
