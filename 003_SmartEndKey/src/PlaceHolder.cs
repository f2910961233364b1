/*
 * Paints its image into whatever bounds the strip gives it and ignores every pointer, double-click
 * and style event. Its Size is the value last passed to SetSize, and zero until SetSize is called.
 */
using System.Drawing;
using System.Windows.Forms;
using SmartUIFramework.Imaging;
using SmartUIFramework.ListItems;
using SmartUIFramework.UI.Style;

namespace SmartEndKey
{
	/// <summary>
	/// Fills the rest of a strip with its image; it takes no input.
	/// </summary>
	public class PlaceHolder : SmartListItemBase
	{
		private int size;

		public ImageContainer Image { get; set; }

		public void SetSize(int size)
		{
			this.size = size;
		}

		public override int Size
		{
			get { return size; }
		}

		public override void Draw(Rectangle bounds, Graphics graphics)
		{
			// With no Image set, the item draws nothing and its area stays as the strip painted
			// it.
			if (Image != null)
				ImagingHelper.Instance.DrawImage(graphics, Image, bounds, Image.GetStandardSourceRect());
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
		}

		public override void OnMouseUp(MouseEventArgs e, bool useIt)
		{
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
		}

		public override void OnDoubleClick()
		{
		}

		public override void ChangeStyle(ElementStyle newStyle)
		{
		}
	}
}
