/*
 * Carries which end the sliding button reached: Right is true for the right edge and false for the
 * left.
 */
using System;

namespace Slide2Send
{
    public class ButtonLeftOrRightEventArgs : EventArgs
    {
        private bool right;

        public bool Right
        {
            get { return right; }
        }
        public ButtonLeftOrRightEventArgs(bool right)
        {
            this.right = right;
        }
    }
}
