using System.Drawing;
using System.Windows.Forms;

namespace ProxyClickOnce
{
    /// <summary>
    /// A split button that can show a checked state, as a toggle button does: while Checked, its
    /// button part is drawn framed.
    /// </summary>
    public class ToolStripSplitButtonCheckable : ToolStripSplitButton
    {
        private bool isChecked;

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (isChecked)
            {
                Rectangle button = ButtonBounds;
                e.Graphics.DrawRectangle(SystemPens.Highlight, button.X, button.Y, button.Width - 1, button.Height - 1);
            }
        }
    }
}
