/*
 * Loads translation tables from a file, an embedded resource or a stream into one shared table
 * keyed by entry name and two-letter language code. It then replaces the Text of controls and menu
 * items with their translations. A single lazily created instance holds the table and the chosen
 * language. Until LoadTable has run, GetEntry and the Localize methods hand each text back
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Globalization;
using System.Linq;

namespace SmartFramework.Globalization
{
    public class GlobalizationManager
    {
        private static GlobalizationManager _instance;

        private string currentLang;

        public string CurrentLang
        {
            get { return currentLang; }
            set { currentLang = value; }
        }

        public static GlobalizationManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GlobalizationManager();
                }
                return _instance;
            }
        }

        internal Dictionary<string, StringEntry> StringTable = new Dictionary<string, StringEntry>();

        private GlobalizationManager()
        {
        }

        public void LoadTable(string table, params string[] supportedLangs)
        {
            // A missing file throws here. The stream overload closes the stream once it has been
            // read.
            FileStream fs = new FileStream(table, FileMode.Open);
            LoadTable(fs, supportedLangs);
        }

        public void LoadTable(Assembly assembly, string ressource, params string[] supportedLangs)
        {
            LoadTable(assembly.GetManifestResourceStream(ressource), supportedLangs);
        }

        public void LoadTable(Stream stream, params string[] supportedLangs)
        {
            lock (StringTable)
            {
                // The language is picked again on every load from the current culture. If that
                // culture is unsupported, the first entry of supportedLangs is used: culture "de"
                // with supported {"en","fr"} gives "en". An empty supportedLangs throws.
                CurrentLang = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                if (!supportedLangs.Contains(CurrentLang))
                    CurrentLang = supportedLangs[0];
            
                StreamReader sr = new StreamReader(stream);

                string keyName = null;
                try
                {
                while (!sr.EndOfStream)
                {
                    string curLine = sr.ReadLine();
                    if (curLine.StartsWith("["))
                    {
                        // New Entry
                        keyName = curLine.Substring(1, curLine.Length - 2);
                        if (!StringTable.ContainsKey(keyName))
                            StringTable.Add(keyName, new StringEntry());
                    }
                    else if (curLine.Length > 2 && (curLine[2] == '=')) // Translation
                    {
                        // "fr=Bonjour[n]ami" stores "Bonjour\nami" under "fr". Lines of two
                        // characters or fewer, and lines without '=' at index 2, are skipped.
                        StringTable[keyName].Values.Add(curLine.Substring(0, 2), curLine.Substring(3, curLine.Length - 3).Replace("[n]", "\n"));
                    }
                }
                }
                finally
                {
                // Closing in finally releases the stream even when parsing throws.
                sr.Close();
                stream.Close();
                }
            }
        }

        public string GetEntry(string key)
        {
            string retVal;
            try
            {
                // Any failure, such as an unknown key or a missing language, falls back to the key
                // itself.
                retVal = StringTable[key].Values[GlobalizationManager.Instance.CurrentLang];
            }
            catch
            {
                retVal = key;
            }
            return retVal;
        }

        public void Localize(Control control, bool subControls)
        {
            // The control's current Text serves as the lookup key.
            control.Text = GetEntry(control.Text);
            if (subControls)
            {
                if (control.ContextMenu != null)
                {
                    LocalizeMenu(control.ContextMenu);
                }
                foreach (Control c in control.Controls)
                {
                    Localize(c, true);
                }
            }
        }

        public void LocalizeMenu(Menu menu)
        {
            foreach(MenuItem mi in menu.MenuItems)
            {
                mi.Text = GetEntry(mi.Text);
                LocalizeMenu(mi);
            }
        }

        public void LocalizeForm(Form f)
        {
            // A form's main menu is not among its Controls, so it is localized separately.
            Localize(f, true);
            if (f.Menu != null)
                LocalizeMenu(f.Menu);
        }
    }
}
