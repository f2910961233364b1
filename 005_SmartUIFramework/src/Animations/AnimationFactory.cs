using System;
using System.Linq;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Drawing;
using SmartUIFramework.Animations.Presets;
using SmartUIFramework.UI;

namespace SmartUIFramework.Animations
{
    public static class AnimationFactory
    {
        /// <summary>
        /// Animates the entrance of the form to the visible area.
        /// </summary>
        /// <param name="seconds">The seconds for the animation to be accomplished.</param>
        /// <param name="exlude">An exrta array of controls to exclude from the animation.</param>
        public static List<Animation> AnimateEntrance(Form form, float seconds,SmartHeader header,params Control[] exlude)
        {
            List<Animation> retVal = new List<Animation>();
            // Every direct child except the header and the excluded controls slides in
            // horizontally; the header slides in vertically.
            foreach (Control c in form.Controls)
            {
                if (!exlude.Contains(c) && c != header)
                    retVal.Add(CreateEntranceAnimation(c, seconds, true));
            }
            if(header != null)
                retVal.Add(CreateEntranceAnimation(header, seconds, false));

            return retVal;
        }

        public static Animation CreateEntranceAnimation(Control control, float seconds, bool horizontal)
        {
            Point finalLocation = control.Location;
            // The start point is the control's negated size on the animated axis, so a 100x40
            // control at (10,50) sliding in horizontally starts at (-100,50), just outside the left
            // edge; the other axis keeps its target.
            Point initialLocation = control.Size.ToPoint().Multiply(-1);
            if (horizontal) initialLocation.Y = finalLocation.Y; else initialLocation.X = finalLocation.X;
            // The control is moved off-screen right away, before the form is shown, so it never
            // flashes at its final place.
            control.Location = initialLocation;

            if (horizontal)
                return new XCoordAnimation(initialLocation.X, finalLocation.X, seconds, control, true);
            return new YCoordAnimation(initialLocation.Y, finalLocation.Y, seconds, control, true);
        }

        public static void CreateExitAnimation(Control control, float seconds, bool horizontal)
        {
            Point finalLocation = control.Location;
            // The exit target mirrors the entrance start, so controls leave toward the same corner
            // they came from.
            Point initialLocation = control.Size.ToPoint().Multiply(-1);

            if (horizontal)
                AnimationManager.Add(new XCoordAnimation(finalLocation.X, initialLocation.X, seconds, control, false)).Play();
            else
                AnimationManager.Add(new YCoordAnimation(finalLocation.Y, initialLocation.Y, seconds, control, false)).Play();
        }

        public static void AnimateExit(Form form, float seconds, SmartHeader header, params Control[] exlude)
        {
            foreach (Control control in form.Controls)
            {
                if (!exlude.Contains(control) && control != header)
                    CreateExitAnimation(control, seconds, true);
            }
            if (header != null)
                CreateExitAnimation(header, seconds, false);
        }
    }
}
