/*
 * A split container that cannot be selected and paints itself plain white instead of using the
 * base drawing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Nice.Com.UI
{
    public class CustomSplitContainer : SplitContainer
    {
        public CustomSplitContainer()
        {
            SetStyle(ControlStyles.Selectable, false);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // Since the base OnPaint is not called, Paint event handlers never run.
            e.Graphics.Clear(Color.White);
        }
        /// <summary>
        /// Since the base call is left out, GotFocus handlers are not raised.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
        }
    }
}
