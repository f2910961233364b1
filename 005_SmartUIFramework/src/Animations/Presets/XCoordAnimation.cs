/*
 * Slides a control horizontally by writing the eased value from NumericAnimation into the
 * control's Left, switching to the control's UI thread when needed. The constructor saves and then
 * clears the control's docking so that Left can move it. Finish can put the saved dock style back
 * before the end X is applied.
 */
using System;
using System.Windows.Forms;

namespace SmartUIFramework.Animations.Presets
{
    public class XCoordAnimation : NumericAnimation
    {
        private Control target;

        private DockStyle dockStyle;

        private volatile bool applyDockStyle;

        public XCoordAnimation(int startX, int endX, float duration, Control target, bool applyDockStyle)
            : base((float)startX, (float)endX, duration)
        {
            this.dockStyle = target.Dock;
            this.applyDockStyle = applyDockStyle;

            // A docked control is placed by its parent's layout, so docking is cleared here to let
            // changes to Left take effect.
            target.Dock = DockStyle.None;

            this.target = target;
        }

        public override void ApplyValue(float value)
        {
            try
            {
                // Off the UI thread, Invoke calls this method again through applyValueDelegate,
                // and that call takes the else branch. Any exception is swallowed.
                if (this.target.InvokeRequired && !this.target.IsDisposed)
                    this.target.Invoke(this.applyValueDelegate, value);
                else
                    if (!this.target.IsDisposed)
                        this.target.Left = (int)value;
            }
            catch { }
        }

        public override void Finish(bool applyValue)
        {
            // Dock is restored only when the end value is applied and restoring was requested, and
            // this happens before base.Finish sets Left.
            if (applyValue && this.applyDockStyle)
                ApplyDockStyle(this.target, this.dockStyle);
            base.Finish(applyValue);
        }

        /// <summary>
        /// This static delegate lets Invoke call ApplyDockStyle again on the control's own thread.
        /// </summary>
        private static Action<Control, DockStyle> ApplyDockStyleDelegate = new Action<Control, DockStyle>(ApplyDockStyle);

        private static void ApplyDockStyle(Control control, DockStyle style)
        {
            try
            {
                if (control.InvokeRequired && !control.IsDisposed)
                    control.Invoke(ApplyDockStyleDelegate, control, style);
                else
                    if (!control.IsDisposed)
                        control.Dock = style;
            }
            catch { }
        }
    }
}
