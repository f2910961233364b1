namespace SmartUIFramework.UI.Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using SmartFramework;
    using SmartUIFramework.ListItems;
    using SmartUIFramework.Imaging;

    /// <summary>
    /// Provide a fast generic dialog to browse for folders
    /// </summary>
    public class FileBrowserDialog : SmartForm
    {
        /// <summary>
        /// Size of page
        /// </summary>
        public const int PageSize = 80;

        #region Designer parts

        private MainMenu mainMenu1;
        private SmartList smartList1;
        private MenuItem menuItem1;
        private MenuItem menuItem2;
        private SmartHeader smartHeader1;

        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.smartList1 = new SmartList();
            this.smartHeader1 = new SmartHeader();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add( this.menuItem1 );
            this.mainMenu1.MenuItems.Add( this.menuItem2 );
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "OK";
            this.menuItem1.Click += new System.EventHandler( this.menuItem1_Click );
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "Cancel";
            this.menuItem2.Click += new System.EventHandler( this.menuItem2_Click );
            // 
            // smartList1
            // 
            this.smartList1.Dock = DockStyle.Fill;
            this.smartList1.Location = new System.Drawing.Point( 0, 36 );
            this.smartList1.Name = "smartList1";
            this.smartList1.Size = new System.Drawing.Size( 240, 232 );
            this.smartList1.TabIndex = 0;
            this.smartList1.Text = "smartList1";
            // 
            // smartHeader1
            // 
            this.smartHeader1.Dock = DockStyle.Top;
            this.smartHeader1.Location = new System.Drawing.Point( 0, 0 );
            this.smartHeader1.Name = "smartHeader1";
            this.smartHeader1.Size = new System.Drawing.Size( 240, 36 );
            this.smartHeader1.TabIndex = 1;
            this.smartHeader1.Text = "smartHeader1";
            // 
            // FileBrowserDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size( 240, 268 );
            this.Controls.Add( this.smartList1 );
            this.Controls.Add( this.smartHeader1 );
            this.Menu = this.mainMenu1;
            this.Name = "FileBrowserDialog";
            this.Text = "FolderBrowserDialog";
            this.ResumeLayout( false );
        }

        #endregion Designer parts

        private IContainer components = null;

        private string currentFolder = "";
        private string currentFile;
        private string filePattern = "*.*";
        private bool showFiles;

        private SmartListItemLabel up;
        private SmartListItemLabel pageUp;
        private SmartListItemLabel pageDown;

        private bool paging;
        private int currentStartIndex;
        private int lastFile;

        private Dictionary<string, ImageContainer> cachedExtensionImages = new Dictionary<string, ImageContainer>();

        #region Constructor/Disposer

        /// <summary>
        /// Private constructor: use the static ShowDialog methods.
        /// </summary>
        private FileBrowserDialog()
        {
            InitializeComponent();

            // The base form's header field refers to this dialog's header control.
            header = smartHeader1;

            // Create the special folder 'up'
            up = new SmartListItemLabel();
            up.Text = "...";
            up.Click += new EventHandler( up_Click );
            up.Clickable = true;

            // The special page navigation items
            pageUp = new SmartListItemLabel();
            pageUp.Text = "Page up";
            pageUp.SecondaryText = "See previous files";
            pageUp.Click += new EventHandler( pageUp_Click );
            pageUp.Clickable = true;
            pageDown = new SmartListItemLabel();
            pageDown.Text = "Page down";
            pageDown.SecondaryText = "See next files";
            pageDown.Click += new EventHandler( pageDown_Click );
            pageDown.Clickable = true;
        }


        /// <summary>
        /// Show the next page down
        /// </summary>
        private void pageDown_Click( object sender, EventArgs e )
        {
            // Page clicks are ignored unless BrowseCurrent has set paging, which happens when
            // files remain past the current page.
            if( paging )
            {
                currentStartIndex += FileBrowserDialog.PageSize;
                BrowseCurrent();
            }
        }

        /// <summary>
        /// Show the previous page
        /// </summary>
        private void pageUp_Click( object sender, EventArgs e )
        {
            if( paging )
            {
                // Clamped at zero so paging back from a partial offset lands on the first page.
                // For example, 40 - 80 gives 0, not -40.
                currentStartIndex = Math.Max( 0, currentStartIndex - FileBrowserDialog.PageSize );
                BrowseCurrent();
            }
        }

        /// <summary>
        /// Special handling of the up item click
        /// </summary>
        private void up_Click( object sender, EventArgs e )
        {
            // An immediate flip for faster response times
            paging = false;
            // A new folder always starts on its first page.
            currentStartIndex = 0;

            // Moves to the parent folder. The up item is not added at the root, so from the list
            // this is only reached below the root.
            currentFolder = System.IO.Path.GetDirectoryName( currentFolder );
            BrowseCurrent();
        }

        /// <summary>
        /// Shows the dialog and allows the user to select a folder.
        /// Notice that the Windows CE file browser dialog does not allow the user
        /// to return a folder, only files, so we need to create one ourselves.
        /// </summary>
        /// <param name="startupPath">The path to start the search in</param>
        /// <param name="animate">Animate showing and closing the dialog</param>
        public static string ShowDialog( string startupPath, bool animate )
        {
            FileBrowserDialog dlg = new FileBrowserDialog();
            dlg.showFiles = false;
            dlg.animateEntrance = dlg.animateExit = animate;

            // A missing start path falls back to the root folder "\".
            if( String.IsNullOrEmpty( startupPath ) )
                dlg.currentFolder = @"\";
            else
                dlg.currentFolder = startupPath;

            // The list is filled before the form is shown, so it opens already populated.
            dlg.BrowseCurrent();
            // The form is disposed once it has closed.
            using( dlg )
                if( dlg.ShowDialog() == DialogResult.OK )
                    return dlg.currentFolder;

            // Cancel or closing without OK gives an empty string, not null.
            return String.Empty;
        }

        /// <summary>
        /// Shows the dialog and allows the user to select a file.
        /// </summary>
        /// <param name="startupPath">The path to start the search in</param>
        /// <param name="animate">Animate showing and closing the dialog</param>
        /// <param name="filePattern">Pattern for file to display in the form "*.jpg|*.gif"</param>
        public static string ShowDialog( string startupPath, bool animate, string filePattern )
        {
            FileBrowserDialog dlg = new FileBrowserDialog();
            dlg.showFiles = true;
            dlg.filePattern = filePattern;
            dlg.animateEntrance = dlg.animateExit = animate;

            // Browse the selected folder
            if( String.IsNullOrEmpty( startupPath ) )
                dlg.currentFolder = @"\";
            else
                dlg.currentFolder = startupPath;

            // The list is filled before the form is shown, so it opens already populated.
            dlg.BrowseCurrent();
            // currentFile is null unless a file was clicked before OK was pressed.
            using( dlg )
                if( dlg.ShowDialog() == DialogResult.OK )
                    return dlg.currentFile;

            // Cancel or closing without OK gives an empty string, not null.
            return String.Empty;
        }

        #endregion Constructor/Disposer

        /// <summary>
        /// Browse the current folder
        /// </summary>
        private void BrowseCurrent()
        {
            // Display the hourglass as there is an expensive stat going on
            // in all the files in the folder
            if( showFiles )
                Cursor.Current = Cursors.WaitCursor;

            smartHeader1.Text = currentFolder;

            SmartListItemPictureLabel itemPictureLabel;

            // Start setup of list
            smartList1.EnterSetupMode();
            // The up, page up and page down items are the same instances on every browse, so the
            // list is cleared before they are added again.
            smartList1.Clear();

            DirectoryInfo currentDirectory = new DirectoryInfo( currentFolder );
            Assembly asm = Assembly.GetExecutingAssembly();

            // Add headers if we are in file mode
            if( showFiles )
                smartList1.AddItem( new SmartListItemHeader() { Text = "Folders" } );

            // Add up-item, but not on root
            if( currentDirectory.Parent != null )
            {
                // The parent's full path is shown under the up item, so the user sees where it
                // leads.
                up.SecondaryText = currentDirectory.Parent.FullName;
                smartList1.AddItem( up );
            }
            foreach( DirectoryInfo dir in currentDirectory.GetDirectories() )
            {
                itemPictureLabel = new SmartListItemPictureLabel();
                itemPictureLabel.Text = dir.Name;
                itemPictureLabel.SecondaryText = dir.FullName;
                itemPictureLabel.Clickable = true;
                itemPictureLabel.Selectable = true;
                itemPictureLabel.Picture = ResourceManager.Instance.LoadImage( asm, "SmartUIFramework.Resources.dirIcon.png", true, 192 );
                itemPictureLabel.Click += new EventHandler( lbl_Click );
                smartList1.AddItem( itemPictureLabel );
            }

            // Add files as well if we want to see files
            if( showFiles )
            {
                smartList1.AddItem( new SmartListItemHeader() { Text = "Files" } );
                FileInfo[] files;
                // With no pattern, every file is listed. Otherwise the "*.jpg|*.gif" style pattern
                // is handled by System32Helper.GetFiles.
                if( String.IsNullOrEmpty( filePattern ) )
                    files = currentDirectory.GetFiles();
                else
                    files = System32Helper.GetFiles( currentDirectory, filePattern );

                // Handle paging up
                if( currentStartIndex > 0 )
                {
                    // "Page up" only appears after the first page.
                    smartList1.AddItem( pageUp );
                }

                // Handle files, lazy loading of file images
                lastFile = Math.Min( currentStartIndex + FileBrowserDialog.PageSize, files.Length );
                for( int i = currentStartIndex; i < lastFile; i++ )
                {
                    FileInfo file = files[i];
                    itemPictureLabel = new SmartListItemPictureLabel();
                    itemPictureLabel.Text = file.Name;
                    itemPictureLabel.SecondaryText = file.FullName;

                    // Lazy load the image
                    if( !cachedExtensionImages.ContainsKey( file.Extension ) )
                    {
                        try
                        {
                            System32Helper.SHFILEINFO fileinfo = new System32Helper.SHFILEINFO();
                            String fileName = file.FullName;
                            System32Helper.SHGetFileInfo( ref fileName, 0, ref fileinfo, Marshal.SizeOf( fileinfo ), 0x100 );
                            cachedExtensionImages.Add( file.Extension, new ImageContainer( Icon.FromHandle( fileinfo.hIcon ) ) );
                        }
                        catch { }
                    }

                    // Checked again because the lookup above may have failed. In that case the
                    // item is shown without a picture.
                    if( cachedExtensionImages.ContainsKey( file.Extension ) )
                        itemPictureLabel.Picture = cachedExtensionImages[file.Extension];
                    itemPictureLabel.Clickable = true;
                    itemPictureLabel.Selectable = true;
                    itemPictureLabel.Click += new EventHandler( file_Click );
                    smartList1.AddItem( itemPictureLabel );
                }

                // Handle paging down
                if( lastFile < files.Length )
                {
                    // This enables the page click handlers. Leaving a folder through up or a
                    // folder item turns paging off again.
                    paging = true;
                    smartList1.AddItem( pageDown );
                }

                // Exception handling if no files match pattern
                if( files.Length == 0 )
                {
                    itemPictureLabel = new SmartListItemPictureLabel();
                    itemPictureLabel.Text = "No files";
                    itemPictureLabel.SecondaryText = "There are no files matching the patterns";
                    smartList1.AddItem( itemPictureLabel );
                }
            }

            // Ok, hourglass is gone, back to default mode
            Cursor.Current = Cursors.Default;

            // Done with setup, time to draw the list
            smartList1.ExitSetupMode();
        }

        /// <summary>
        /// Occurs when a file is released
        /// </summary>
        private void file_Click( object sender, EventArgs e )
        {
            // SecondaryText holds the file's full path (set in BrowseCurrent), and that path is
            // what ShowDialog returns. The header shows only the name.
            currentFile = ( sender as SmartListItemLabel ).SecondaryText;
            smartHeader1.Text = ( sender as SmartListItemLabel ).Text;
        }

        /// <summary>
        /// Occurs when the item is released
        /// </summary>
        private void lbl_Click( object sender, EventArgs e )
        {
            // An immediate flip for faster response times
            paging = false;
            // A new folder always starts on its first page.
            currentStartIndex = 0;

            // Folder items carry their full path in SecondaryText, which becomes the new folder to
            // browse.
            currentFolder = ( sender as SmartListItemLabel ).SecondaryText;
            BrowseCurrent();
        }

        /// <summary>
        /// Occurs when the OK button in the main menu is pressed
        /// </summary>
        private void menuItem1_Click( object sender, EventArgs e )
        {
            // Setting DialogResult is what makes the static ShowDialog return a path.
            this.DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Occurs when the Cancel button in the main menu is pressed: nothing is chosen
        /// </summary>
        private void menuItem2_Click( object sender, EventArgs e )
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Override the closed event to ensure all image cache are disposed
        /// </summary>
        protected override void OnClosed( EventArgs e )
        {
            // Ensure all image are deleted
            // The Icon made from the shell's handle does not own it, so the handle is freed too.
            foreach( var item in cachedExtensionImages )
            {
                IntPtr hIcon = item.Value.Icon.Handle;
                item.Value.Dispose();
                System32Helper.DestroyIcon( hIcon );
            }

            base.OnClosed( e );
        }
    }
}
