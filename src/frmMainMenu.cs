/*
 * Shows a menu of three picture buttons: Stopwatch closes the menu, Countdown opens a new
 * countdown form wired to the same stopwatch form and then closes the menu, and Exit closes both
 * the menu and that stopwatch form. Each button shows a pressed image between MouseDown and
 * MouseUp.
 */
using System;
using System.Windows.Forms;

namespace GWatch
{
    public class frmMainMenu : Form
    {
        #region "Init Form"

        private PictureBox pictStopwatch;
        private PictureBox pictCountdown;
        private PictureBox pictExit;

        private void InitializeComponent()
        {
            this.pictStopwatch = new System.Windows.Forms.PictureBox();
            this.pictCountdown = new System.Windows.Forms.PictureBox();
            this.pictExit = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // pictStopwatch
            // 
            this.pictStopwatch.Location = new System.Drawing.Point(20, 30);
            this.pictStopwatch.Name = "pictStopwatch";
            this.pictStopwatch.Size = new System.Drawing.Size(200, 70);
            this.pictStopwatch.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictStopwatch.Tag = "p21";
            this.pictStopwatch.Click += new System.EventHandler(this.pictStopwatch_Click);
            this.pictStopwatch.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictStopwatch_MouseDown);
            this.pictStopwatch.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictStopwatch_MouseUp);
            // 
            // pictCountdown
            // 
            this.pictCountdown.Location = new System.Drawing.Point(20, 125);
            this.pictCountdown.Name = "pictCountdown";
            this.pictCountdown.Size = new System.Drawing.Size(200, 70);
            this.pictCountdown.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictCountdown.Tag = "p22";
            this.pictCountdown.Click += new System.EventHandler(this.pictCountdown_Click);
            this.pictCountdown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictCountdown_MouseDown);
            this.pictCountdown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictCountdown_MouseUp);
            // 
            // pictExit
            // 
            this.pictExit.Location = new System.Drawing.Point(20, 220);
            this.pictExit.Name = "pictExit";
            this.pictExit.Size = new System.Drawing.Size(200, 70);
            this.pictExit.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictExit.Tag = "p24";
            this.pictExit.Click += new System.EventHandler(this.pictExit_Click);
            this.pictExit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictExit_MouseDown);
            this.pictExit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictExit_MouseUp);
            // 
            // frmMainMenu
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(48)))), ((int)(((byte)(41)))));
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.pictStopwatch);
            this.Controls.Add(this.pictCountdown);
            this.Controls.Add(this.pictExit);
            this.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "frmMainMenu";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "G-Watch: Menu";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Set through MyMother; Countdown and Exit both use it, so it must be set before either
        /// button is pressed.
        /// </summary>
        private frmStopWatch StartMother;

        public frmMainMenu()
        {
            InitializeComponent();
            this.BackColor = Variables.BGColor;
            Functions.ResizeAll(this);
            Functions.LoadImage(ref pictStopwatch, Images.EStopwatch);
            Functions.LoadImage(ref pictCountdown, Images.ECountdown);
            Functions.LoadImage(ref pictExit, Images.EExit);
        }

        public void MyMother(frmStopWatch frmMother)
        {
            StartMother = frmMother;
        }
        #endregion

        private void pictStopwatch_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void pictCountdown_Click(object sender, EventArgs e)
        {
            frmCountdown myForm = new frmCountdown();
            // Passed on so the countdown's options button can reach the stopwatch form.
            myForm.MyMother(StartMother);
            myForm.Show();
            this.Close();
        }

        /// <summary>
        /// Closing the main window stops the GPS and ends the program.
        /// </summary>
        private void pictExit_Click(object sender, EventArgs e)
        {
            // The menu closes first, then the stopwatch form it was given.
            this.Close();
            StartMother.Close();
        }

        private void pictStopwatch_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictStopwatch.Image = Functions.SetPress(pictStopwatch);
        }

        /// <summary>
        /// Reloads the normal image after the pressed one set in MouseDown.
        /// </summary>
        private void pictStopwatch_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictStopwatch, Images.EStopwatch);
        }

        private void pictCountdown_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictCountdown.Image = Functions.SetPress(pictCountdown);
        }

        private void pictCountdown_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictCountdown, Images.ECountdown);
        }

        private void pictExit_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictExit.Image = Functions.SetPress(pictExit);
        }

        private void pictExit_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictExit, Images.EExit);
        }
    }
}
