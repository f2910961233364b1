/*
 * Recursively walks the descendant controls of a tab page, depth first. ReleaseBackBuffer frees
 * the double buffers of all SmartControl descendants, and EnsureRecreation rebuilds only those
 * whose buffer is gone. The page itself is not visited, only its children and their children.
 */
using System.Windows.Forms;
using SmartUIFramework.Imaging;
using SmartUIFramework.UI;

namespace SmartUIFramework.UI
{
    public class SmartTabPage : Control
    {
        public ImageContainer SmallIcon { get; set; }
        public ImageContainer BigIcon { get; set; }
        public ImageContainer SelectedSmallIcon { get; set; }

        public void ReleaseBackBuffer()
        {
            ReleaseControl(this);
        }

        void ReleaseControl(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                if (child is SmartControl)
                    (child as SmartControl).ReleaseDoubleBuffer();

                ReleaseControl(child);
            }
        }

        internal void EnsureRecreation()
        {
            RecreateControl(this);
        }

        private void RecreateControl(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                // Controls that still have a buffer are skipped, so re-showing a page only
                // rebuilds what ReleaseBackBuffer freed.
                if (child is SmartControl && !ImagingHelper.Instance.DoubleBufferExists(child))
                    (child as SmartControl).Recreate();

                RecreateControl(child);
            }
        }
    }
}
