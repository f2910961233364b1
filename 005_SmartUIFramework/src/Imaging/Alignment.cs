using System.Windows.Forms;

namespace SmartUIFramework.Imaging
{
	/// <summary>
	/// Describes the alignment of an object
	/// Objects with Alignment TopLeft are aligned to the top left corner of a container for example
	/// </summary>
	public enum Alignment
	{
		/// <summary>
		/// Three rows (Top, Middle, Bottom) by three columns (Left, Center, Right), declared row by
		/// row.
		/// </summary>
		TopLeft,
		TopCenter,
		TopRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		BottomLeft,
		BottomCenter,
		BottomRight,
	}
}
