/*
 * Moves a control's Top between two integers and takes the control out of docking while it moves.
 * It can put the saved dock style back when the animation finishes. ApplyValue and ApplyDockStyle
 * each call Invoke to redo their work on the control's own thread when needed, and they skip
 * disposed controls.
 */
using System;
using System.Windows.Forms;

namespace SmartUIFramework.Animations.Presets
{
    public class YCoordAnimation : NumericAnimation
    {
        Control target;
        DockStyle dockStyle;

        /// <summary>
        /// Static delegate that lets ApplyDockStyle call itself again through Invoke on the
        /// control's thread.
        /// </summary>
        static Action<Control, DockStyle> ApplyDockStyleDelegate = new Action<Control, DockStyle>(ApplyDockStyle);

        volatile bool applyDockStyle;

        public YCoordAnimation(int startY, int endY, float duration, Control target, bool applyDockStyle = false)
            : base(startY, endY, duration)
        {
            // The dock style is saved before it is cleared, because docking lets the parent's
            // layout place the control in place of the Top values set here.
            this.dockStyle = target.Dock;
            this.applyDockStyle = applyDockStyle;

            target.Dock = DockStyle.None;

            this.target = target;
        }

        public override void ApplyValue(float value)
        {
            try
            {
                // Off the UI thread the call is sent back through the base class's
                // applyValueDelegate; on the UI thread the else branch sets Top, truncating the
                // float.
                if (target.InvokeRequired && !target.IsDisposed)
                    target.Invoke(applyValueDelegate, value);
                else if (!target.IsDisposed)
                    target.Top = (int)value;
            }
            catch
            {
            }
        }

        public override void Finish(bool applyValue = true)
        {
            // Docking comes back only when the finish applies values and the constructor was asked
            // to restore docking.
            if (applyValue && applyDockStyle)
                ApplyDockStyle(target, dockStyle);

            base.Finish(applyValue);
        }

        private static void ApplyDockStyle(Control control, DockStyle style)
        {
            try
            {
                if (control.InvokeRequired && !control.IsDisposed)
                    control.Invoke(ApplyDockStyleDelegate, control, style);
                else if (!control.IsDisposed)
                    control.Dock = style;
            }
            catch
            { }
        }
    }
}
