using System.Collections.Generic;

namespace SmartEndKey
{
	/// <summary>
	/// The user's settings, kept in Settings.cfg through the binary serializer: public fields and a
	/// public parameterless constructor. A new instance holds the defaults.
	/// </summary>
	public class Settings
	{
		/// <summary>
		/// Executables shown in the task strip even when they are not running.
		/// </summary>
		public List<string> PinnedTasks = new List<string>();

		/// <summary>
		/// Executables in the order the task strip shows them; others follow.
		/// </summary>
		public List<string> TaskRanking = new List<string>();

		/// <summary>
		/// Names of the shortcuts left out of the shortcut strip.
		/// </summary>
		public List<string> InvisibleShortcuts = new List<string>();

		/// <summary>
		/// Names of the shortcuts in the order the shortcut strip shows them.
		/// </summary>
		public List<string> ShortcutRanking = new List<string>();

		public bool HideSystemTasks = true;

		/// <summary>
		/// Closing only hides the window, so the next start brings the same process back.
		/// </summary>
		public bool StayInMemory = true;

		public Settings()
		{
			ResetShortcutRanking();
		}

		public void ResetShortcutRanking()
		{
			ShortcutRanking = new List<string> { "Bluetooth", "WiFi", "Phone", "RingTone", "Lock", "Softreset", "Shutdown" };
		}
	}
}
