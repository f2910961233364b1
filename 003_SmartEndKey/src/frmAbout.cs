/*
 * Builds a form that holds a bold, centred label filling the form and a single menu item that
 * closes it. The label shows the name and the version of the assembly that contains this form.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using SmartFramework.Globalization;

namespace SmartEndKey
{
	/// <summary>
	/// Shows the program's name and version; its soft key closes it.
	/// </summary>
	public class frmAbout : SmartUIFramework.UI.SmartForm
	{
		public frmAbout()
		{
			Text = "About";
			Label name = new Label();
			name.Text = "SmartEndKey\n" + "Version " + Assembly.GetExecutingAssembly().GetName().Version;
			name.Font = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold);
			name.TextAlign = ContentAlignment.MiddleCenter;
			name.Dock = DockStyle.Fill;
			name.Parent = this;
			// Keeps the label above any other control docked on the form.
			name.BringToFront();

			MenuItem ok = new MenuItem(GlobalizationManager.Instance.GetEntry("OK"));
			ok.Click += delegate { Close(); };
			Menu = new MainMenu();
			Menu.MenuItems.Add(ok);
		}
	}
}
