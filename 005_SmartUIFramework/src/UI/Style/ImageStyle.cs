/*
 * Holds how an image is drawn: the container supplying it, a style type, and a source rectangle
 * that is passed through ScaleDPI from the given design DPI when set by the full constructor.
 */
using System.Drawing;
using System.Xml.Serialization;
using SmartUIFramework.Imaging;

namespace SmartUIFramework.UI.Style {
	public class ImageStyle {
		private Rectangle _sourceRectangle;
		private ImageStyleType _type;
		private ImageContainer _image;

		public Rectangle SourceRectangle { get => _sourceRectangle; set => _sourceRectangle = value; }
		public ImageStyleType Type { get => _type; set => _type = value; }

		public ImageContainer Image { get => _image; set => _image = value; }

		public ImageStyle() {
		}

		/// <summary>
		/// Takes the whole image as the source rectangle and the helper's current DPI as the design
		/// DPI. The container must not be null because its Width and Height are read.
		/// </summary>
		public ImageStyle(ImageContainer container, ImageStyleType type)
			: this(container, type, new Rectangle(0, 0, container.Width, container.Height), ImagingHelper.Instance.DPI) {
		}

		public ImageStyle(ImageContainer container, ImageStyleType type, Rectangle sourceRect, float designDPI) {
			Image = container;
			Type = type;
			SourceRectangle = sourceRect.ScaleDPI(designDPI);
		}
	}
}
