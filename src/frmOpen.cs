/*
 * Lets the user browse the device's folders and pick a sound file for the options form. ListFolder
 * fills lstFiles and the parallel Entries list from one folder. A tap on a folder, or OK on one,
 * lists that folder in turn. OK on a file stores the folder in Variables.LastFolder, hands the
 * path to the frmOptions set through MyMother and closes the form. The Up and Down pictures move
 * the selection one step, and every picture button shows a pressed image while held.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace GWatch
{
    public class frmOpen : Form
    {
        #region "Init Form"

        private Label lblFolder;
        private ListBox lstFiles;
        private Panel pnlButtons;
        private PictureBox pictDown;
        private PictureBox pictCancel;
        private PictureBox pictOK;
        private PictureBox pictUp;

        private void InitializeComponent()
        {
            this.lblFolder = new System.Windows.Forms.Label();
            this.lstFiles = new System.Windows.Forms.ListBox();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.pictDown = new System.Windows.Forms.PictureBox();
            this.pictCancel = new System.Windows.Forms.PictureBox();
            this.pictOK = new System.Windows.Forms.PictureBox();
            this.pictUp = new System.Windows.Forms.PictureBox();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblFolder
            // 
            this.lblFolder.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblFolder.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblFolder.Location = new System.Drawing.Point(7, 7);
            this.lblFolder.Name = "lblFolder";
            this.lblFolder.Size = new System.Drawing.Size(226, 20);
            // 
            // lstFiles
            // 
            this.lstFiles.Location = new System.Drawing.Point(0, 30);
            this.lstFiles.Name = "lstFiles";
            this.lstFiles.Size = new System.Drawing.Size(240, 250);
            this.lstFiles.TabIndex = 1;
            this.lstFiles.Click += new System.EventHandler(this.lstFiles_Click);
            // 
            // pnlButtons
            // 
            this.pnlButtons.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(48)))), ((int)(((byte)(41)))));
            this.pnlButtons.Controls.Add(this.pictDown);
            this.pnlButtons.Controls.Add(this.pictCancel);
            this.pnlButtons.Controls.Add(this.pictOK);
            this.pnlButtons.Controls.Add(this.pictUp);
            this.pnlButtons.Location = new System.Drawing.Point(0, 284);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(240, 36);
            // 
            // pictDown
            // 
            this.pictDown.Location = new System.Drawing.Point(0, 0);
            this.pictDown.Name = "pictDown";
            this.pictDown.Size = new System.Drawing.Size(36, 36);
            this.pictDown.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictDown.Tag = "p9";
            this.pictDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictDown_MouseDown);
            this.pictDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictDown_MouseUp);
            // 
            // pictCancel
            // 
            this.pictCancel.Location = new System.Drawing.Point(36, 0);
            this.pictCancel.Name = "pictCancel";
            this.pictCancel.Size = new System.Drawing.Size(84, 36);
            this.pictCancel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictCancel.Tag = "p4";
            this.pictCancel.Click += new System.EventHandler(this.pictCancel_Click);
            this.pictCancel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictCancel_MouseDown);
            this.pictCancel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictCancel_MouseUp);
            // 
            // pictOK
            // 
            this.pictOK.Location = new System.Drawing.Point(120, 0);
            this.pictOK.Name = "pictOK";
            this.pictOK.Size = new System.Drawing.Size(84, 36);
            this.pictOK.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictOK.Tag = "p5";
            this.pictOK.Click += new System.EventHandler(this.pictOK_Click);
            this.pictOK.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictOK_MouseDown);
            this.pictOK.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictOK_MouseUp);
            // 
            // pictUp
            // 
            this.pictUp.Location = new System.Drawing.Point(204, 0);
            this.pictUp.Name = "pictUp";
            this.pictUp.Size = new System.Drawing.Size(36, 36);
            this.pictUp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictUp.Tag = "p10";
            this.pictUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictUp_MouseDown);
            this.pictUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictUp_MouseUp);
            // 
            // frmOpen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(48)))), ((int)(((byte)(41)))));
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.lblFolder);
            this.Controls.Add(this.lstFiles);
            this.Controls.Add(this.pnlButtons);
            this.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "frmOpen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "G-Watch: Open";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The options form that receives the chosen path; MyMother has to set it before OK is
        /// pressed on a file, since pictOK_Click calls it directly.
        /// </summary>
        private frmOptions StartMother;
        /// <summary>
        /// Full path of the folder on show, as ListFolder settled it after any fallback to a root.
        /// </summary>
        private string Folder = "";
        // the paths of the list's entries, in the order of lstFiles
        private ArrayList Entries = new ArrayList();

        /// <summary>
        /// Colours and images come from the current skin before the first listing, and the list
        /// opens at Variables.LastFolder, or at a root if that folder cannot be listed.
        /// </summary>
        public frmOpen()
        {
            InitializeComponent();

            this.BackColor = Variables.BGColor;
            pnlButtons.BackColor = Variables.BGColor;
            lstFiles.BackColor = Variables.BGColor;
            lstFiles.ForeColor = Variables.FGColor;
            Functions.SetColor(ref this.lblFolder);
            Functions.ResizeAll(this);

            Functions.LoadImage(ref pictDown, Images.Down);
            Functions.LoadImage(ref pictCancel, Images.Cancel);
            Functions.LoadImage(ref pictOK, Images.OK);
            Functions.LoadImage(ref pictUp, Images.Up);

            ListFolder(Variables.LastFolder);
        }

        public void MyMother(frmOptions frmMother)
        {
            StartMother = frmMother;
        }
        #endregion

        /// <summary>
        /// Lists "..", the folders and the sound files (.wav, .wma, .mp3) with their sizes. A
        /// folder that cannot be read lists the root instead.
        /// </summary>
        internal void ListFolder(string Path)
        {
            DirectoryInfo D = new DirectoryInfo(Path);
            // A path that does not exist falls back to the root of its full path, so a removed
            // \Music\Old lists \ instead.
            if (!D.Exists)
                D = new DirectoryInfo(System.IO.Path.GetPathRoot(D.FullName));
            DirectoryInfo[] Dirs;
            try
            {
                // Reading the subfolders doubles as the access check; when it is refused, the root
                // is read in its place.
                Dirs = D.GetDirectories();
            }
            catch (UnauthorizedAccessException)
            {
                D = new DirectoryInfo(System.IO.Path.GetPathRoot(D.FullName));
                Dirs = D.GetDirectories();
            }
            // Folder and the label are set only after the fallbacks, so they name the folder
            // actually listed.
            Folder = D.FullName;
            lblFolder.Text = Folder;
            lstFiles.Items.Clear();
            // Entries and lstFiles are cleared and filled together, so index i of one always names
            // the item at index i of the other; the click and OK handlers rely on this.
            Entries.Clear();

            // A root has no parent, so it gets no ".." entry.
            if (D.Parent != null)
            {
                Entries.Add(D.Parent.FullName);
                lstFiles.Items.Add("..");
            }
            // Folders come first, sorted by name and shown in brackets, ahead of the files.
            Array.Sort(Dirs, delegate(DirectoryInfo A, DirectoryInfo B) { return string.Compare(A.Name, B.Name); });
            foreach (DirectoryInfo S in Dirs)
            {
                Entries.Add(S.FullName);
                lstFiles.Items.Add("[" + S.Name + "]");
            }
            FileInfo[] Files = D.GetFiles();
            Array.Sort(Files, delegate(FileInfo A, FileInfo B) { return string.Compare(A.Name, B.Name); });
            foreach (FileInfo F in Files)
            {
                // Lowercased so that .WAV or .Mp3 pass too; every other file is left out of both
                // lists.
                string Ext = F.Extension.ToLower();
                if (Ext == ".wav" || Ext == ".wma" || Ext == ".mp3")
                {
                    Entries.Add(F.FullName);
                    lstFiles.Items.Add(F.Name + "  (" + Functions.ToByteString(F.Length) + ")");
                }
            }
            // The first item is selected so that Up, Down and OK have something to act on; an
            // empty root leaves nothing selected.
            if (lstFiles.Items.Count > 0)
                lstFiles.SelectedIndex = 0;
        }

        /// <summary>
        /// A tap on a folder opens it.
        /// </summary>
        private void lstFiles_Click(object sender, EventArgs e)
        {
            // Only folders react to a tap, and a tap on a file just selects it; Directory.Exists
            // tells the two apart, since Entries holds both kinds of path.
            if (lstFiles.SelectedIndex >= 0 && Directory.Exists(Convert.ToString(Entries[lstFiles.SelectedIndex])))
                ListFolder(Convert.ToString(Entries[lstFiles.SelectedIndex]));
        }

        /// <summary>
        /// Hands the selected file to the options and keeps its folder; a folder opens.
        /// </summary>
        internal void pictOK_Click(object sender, EventArgs e)
        {
            Functions.ClickVibrate();
            if (lstFiles.SelectedIndex < 0)
                return;
            string Path = Convert.ToString(Entries[lstFiles.SelectedIndex]);
            // OK on a folder, ".." included, lists it instead of closing.
            if (Directory.Exists(Path))
            {
                ListFolder(Path);
                return;
            }
            // The folder is remembered only when a file is picked, so the next browse starts where
            // this one ended.
            Variables.LastFolder = Folder;
            StartMother.OpenReturn(Path);
            this.Close();
        }

        private void pictCancel_Click(object sender, EventArgs e)
        {
            Functions.ClickVibrate();
            this.Close();
        }

        private void pictUp_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictUp.Image = Functions.SetPress(pictUp);
            // Stops at the first item; with nothing selected (-1) the test fails as well.
            if (lstFiles.SelectedIndex > 0)
                lstFiles.SelectedIndex--;
        }

        private void pictUp_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictUp, Images.Up);
        }

        private void pictDown_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictDown.Image = Functions.SetPress(pictDown);
            // Stops at the last item; from -1 it moves to the first, and an empty list stays at
            // -1.
            if (lstFiles.SelectedIndex < lstFiles.Items.Count - 1)
                lstFiles.SelectedIndex++;
        }

        private void pictDown_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictDown, Images.Down);
        }

        private void pictCancel_MouseDown(object sender, MouseEventArgs e)
        {
            // Cancel and OK show their pressed image only while held; the MouseUp handlers reload
            // the normal one.
            pictCancel.Image = Functions.SetPress(pictCancel);
        }

        private void pictCancel_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictCancel, Images.Cancel);
        }

        private void pictOK_MouseDown(object sender, MouseEventArgs e)
        {
            pictOK.Image = Functions.SetPress(pictOK);
        }

        private void pictOK_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictOK, Images.OK);
        }
    }
}
