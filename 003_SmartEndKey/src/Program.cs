/*
 * Starts the application: it installs global exception handling, loads the English and German
 * language tables and the settings, applies the UI style, runs the main form, and after the form
 * closes writes zeros to the shared file and saves the settings. The static Settings field is
 * shared with the rest of the program, and LoadSettings must run before the form opens. On a first
 * start, or when the settings file cannot be read, Integrate can be offered. Integrate switches
 * between installing the launcher and restoring the device's EndKey program, depending on whether
 * a backup exists.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using VelnoZo.BinarySerializer7;

using SmartUIFramework;

using SmartFramework;
using SmartFramework.Globalization;
using SmartUIFramework.UI.Dialogs;
using SmartUIFramework.UI.Style;
using SmartUIFramework.UI.Style.Presets;

namespace SmartEndKey
{
	static class Program
	{
		/// <summary>
		/// Set by LoadSettings before the main form runs, and not null after that.
		/// </summary>
		internal static Settings Settings;

		/// <summary>
		/// Der Haupteinstiegspunkt für die Anwendung.
		/// </summary>
		[MTAThread]
		static void Main()
		{
			AppHelper.AddGlobalExceptionHandling();

			#region Init SmartUIFramework
			// Load used language(s)
			GlobalizationManager.Instance.LoadTable(Assembly.GetExecutingAssembly(), "SmartEndKey.LanguageTables.langTable.txt", "en", "de");

			// Load settings
			LoadSettings();

			// SmartUIFramework style
			AppHelper.Style = SMFStyle.UIStyle;
			// Normal and pressed borders get the same new BorderStyle instance.
			AppHelper.Style.ListItemPictureStyle.NormalBorder = AppHelper.Style.ListItemPictureStyle.PressedBorder = new SmartUIFramework.UI.Style.BorderStyle();
			#endregion

			// Run main window
			Application.Run(new frmMain());

			// Writes pid 0 and handle 0 once the form has closed.
			WriteGlobalFile(0, 0);
			SaveSettings();
		}

		/// <summary>
		/// Overwrites a fixed file at the filesystem root with three lines: the executable, the pid
		/// and the handle.
		/// </summary>
		static internal void WriteGlobalFile(int pid, int handle)
		{
			StreamWriter globalFile = new StreamWriter("\\539e2ae5ac0dc0eaeed1e95533692f0a2943196d");
			globalFile.WriteLine(AppHelper.Executable);
			globalFile.WriteLine(pid.ToString());
			globalFile.WriteLine(handle.ToString());
			globalFile.Flush();
			globalFile.Close();
		}

		static void LoadSettings()
		{
			string SettingsPath = AppHelper.Path + "\\Settings.cfg";

			if (File.Exists(SettingsPath))
			{
				FileStream reader = null;
				try
				{
					reader = new FileStream(SettingsPath, FileMode.Open);
					Settings = (Settings)BinarySerializer.Deserialize(reader, BinarySerializationContext.Empty);
					reader.Close();
				}
				catch
				{
					// Any read or deserialization failure falls back to fresh settings below.
					Settings = null;
					try
					{
						// If the FileStream constructor threw, reader is null, and the inner catch
						// swallows the resulting exception.
						reader.Close();
					}
					catch
					{
					}
				}
			}

			// If not valid settings instance are found, create new one
			if (Settings == null)
			{
				Settings = new Settings();

				// First startup detection and query for HTC integration
				string EndKeyPath = "\\Windows\\EndKey.exe";
				Control invokeControl = new Control();
				// TimingManager gets a control to invoke on before any message box is shown.
				TimingManager.ControlToInvokeOn = invokeControl;
				if (File.Exists(EndKeyPath))
				{
					// HTC mobile
					if (SmartMessageBox.Show("SmartEndKey", GlobalizationManager.Instance.GetEntry("FirstStartupHTC"),
						GlobalizationManager.Instance.GetEntry("YES"), GlobalizationManager.Instance.GetEntry("NO")).ClickedButton == DialogBoxButton.Left)
					{
						// The left button carries the YES text.
						Integrate();
					}
				}
				else
				{
					// Other mobile
					SmartMessageBox.Show("SmartEndKey", GlobalizationManager.Instance.GetEntry("FirstStartup"), GlobalizationManager.Instance.GetEntry("OK"));
				}
				// Saving at once stops the first-start prompt from appearing on the next launch.
				SaveSettings();
			}
		}

		/// <summary>
		/// All errors are swallowed, so a failed save goes unreported.
		/// </summary>
		internal static void SaveSettings()
		{
			try
			{
				string SettingsPath = AppHelper.Path + "\\Settings.cfg";
				FileStream writer = new FileStream(SettingsPath, FileMode.Create);
				BinarySerializer.Serialize(Settings, writer, BinarySerializationContext.Empty);
				writer.Close();
			}
			catch { }
		}

		internal static void Integrate()
		{
			string EndKeyPath = "\\Windows\\EndKey.exe";
			string EndKeyPathBackup = AppHelper.Path + "\\EndKeyBackup.exe";
			string EndKeyLauncherPath = AppHelper.Path + "\\EndKeyLauncher.exe";

			// No HTC device?
			if (!File.Exists(EndKeyPath))
			{
				SmartMessageBox.Show("SmartEndKey", GlobalizationManager.Instance.GetEntry("IntegrateNotSupportedMessage"), GlobalizationManager.Instance.GetEntry("OK"));
				return;
			}

			// Restore?
			if (File.Exists(EndKeyPathBackup))
			{
				FileInfo fileInfo = null;
				fileInfo = new FileInfo(EndKeyPathBackup);
				// Resetting the attributes to Normal clears flags such as read-only, so the
				// overwrite and delete can succeed.
				fileInfo.Attributes = FileAttributes.Normal;
				fileInfo = new FileInfo(EndKeyPath);
				fileInfo.Attributes = FileAttributes.Normal;
				File.Copy(EndKeyPathBackup, EndKeyPath, true);
				File.Delete(EndKeyPathBackup);
				SmartMessageBox.Show("SmartEndKey", GlobalizationManager.Instance.GetEntry("IntegrateSuccesfullyRestored"),
					GlobalizationManager.Instance.GetEntry("OK"));
			}
			// Integrate
			else
			{
				FileInfo fileInfo = null;
				fileInfo = new FileInfo(EndKeyPath);
				fileInfo.Attributes = FileAttributes.Normal;
				// The original is backed up before the launcher overwrites it, so a later call can
				// restore it.
				File.Copy(EndKeyPath, EndKeyPathBackup, true);
				File.Copy(EndKeyLauncherPath, EndKeyPath, true);
				SmartMessageBox.Show("SmartEndKey", GlobalizationManager.Instance.GetEntry("IntegrateSuccesfullyDone"),
					GlobalizationManager.Instance.GetEntry("OK"));
			}
		}
	}
}
