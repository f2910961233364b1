/*
 * Style settings for a scrolling list: motion tuning values (snapping, damping and spring
 * constants, maximum velocity, flick time, bouncing duration and click threshold), the list back
 * color and background, and whether a scroll indicator is shown along with its color and width. It
 * extends ElementStyle and only stores these values through plain properties, applying no
 * defaults, ranges or checks. Any value never assigned stays at its type default, so every number
 * starts at zero and the flag at false.
 */
using System.Drawing;

namespace SmartUIFramework.UI.Style.Controls
{
    public class ListStyle : ElementStyle
    {
        private float snappingConstant;
        public float SnappingConstant
        {
            get { return snappingConstant; }
            set { snappingConstant = value; }
        }

        private float maxVelocity;
        public float MaxVelocity
        {
            get { return maxVelocity; }
            set { maxVelocity = value; }
        }

        private int maxFlickTime;
        public int MaxFlickTime
        {
            get { return maxFlickTime; }
            set { maxFlickTime = value; }
        }

        private int bouncingDuration;
        public int BouncingDuration
        {
            get { return bouncingDuration; }
            set { bouncingDuration = value; }
        }

        private float dampingConstant;
        public float DampingConstant
        {
            get { return dampingConstant; }
            set { dampingConstant = value; }
        }

        private float springConstant;
        public float SpringConstant
        {
            get { return springConstant; }
            set { springConstant = value; }
        }

        private int clickThreshold;
        public int ClickThreshold
        {
            get { return clickThreshold; }
            set { clickThreshold = value; }
        }

        /// <summary>
        /// Color fields that are never set stay Color.Empty rather than a visible color.
        /// </summary>
        private Color _listBoxBackColor;
        public Color ListBoxBackColor
        {
            get { return _listBoxBackColor; }
            set { _listBoxBackColor = value; }
        }

        private BackgroundStyle _background;
        public BackgroundStyle Background
        {
            get { return _background; }
            set { _background = value; }
        }

    	private Color _scrollIndicatorColor;
    	public Color ScrollIndicatorColor
    	{
			get { return _scrollIndicatorColor; }
			set { _scrollIndicatorColor = value; }
    	}

    	private bool _showScrollIndicator;
    	public bool ShowScrollIndicator
    	{
			get { return _showScrollIndicator; }
			set { _showScrollIndicator = value; }
    	}
    
		private int _scrollIndicatorWidth;
    	public int ScrollIndicatorWidth
    	{
			get { return _scrollIndicatorWidth; }
			set { _scrollIndicatorWidth = value; }
    	}
    }
}
