/*
 * Runs a countdown: while it is stopped, the three spinners set Rest in seconds; StartStop fixes
 * an end tick from Environment.TickCount, and a 200 ms timer recomputes Rest from it and redraws.
 * When Rest reaches zero the countdown stops, AlarmStart vibrates and plays the sound, and a
 * second timer then shows a message and calls AlarmStop once the message is dismissed. Reset and
 * closing the form stop both timers and the alarm. The stopwatch form given through MyMother is
 * used to open the options.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace GWatch
{
    public class frmCountdown : Form
    {
        #region "Init Form"

        private Label lblCountdown;
        private Label lblHours;
        private Label lblMinutes;
        private Label lblSeconds;
        private Label lblTime;
        private NumericUpDown nmrHours;
        private NumericUpDown nmrMinutes;
        private NumericUpDown nmrSeconds;
        private PictureBox pictStartStop;
        private PictureBox pictReset;
        private PictureBox pictBack;
        private PictureBox pictOptions;
        private Timer tmrCountdown;
        private Timer tmrAlarm;

        private void InitializeComponent()
        {
            this.lblCountdown = new System.Windows.Forms.Label();
            this.lblHours = new System.Windows.Forms.Label();
            this.lblMinutes = new System.Windows.Forms.Label();
            this.lblSeconds = new System.Windows.Forms.Label();
            this.lblTime = new System.Windows.Forms.Label();
            this.nmrHours = new System.Windows.Forms.NumericUpDown();
            this.nmrMinutes = new System.Windows.Forms.NumericUpDown();
            this.nmrSeconds = new System.Windows.Forms.NumericUpDown();
            this.pictStartStop = new System.Windows.Forms.PictureBox();
            this.pictReset = new System.Windows.Forms.PictureBox();
            this.pictBack = new System.Windows.Forms.PictureBox();
            this.pictOptions = new System.Windows.Forms.PictureBox();
            this.tmrCountdown = new System.Windows.Forms.Timer();
            this.tmrAlarm = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // lblCountdown
            // 
            this.lblCountdown.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblCountdown.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblCountdown.Location = new System.Drawing.Point(7, 7);
            this.lblCountdown.Name = "lblCountdown";
            this.lblCountdown.Size = new System.Drawing.Size(226, 20);
            this.lblCountdown.Text = "Countdown";
            // 
            // nmrHours
            // 
            this.nmrHours.Location = new System.Drawing.Point(7, 40);
            this.nmrHours.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.nmrHours.Name = "nmrHours";
            this.nmrHours.Size = new System.Drawing.Size(50, 22);
            this.nmrHours.TabIndex = 1;
            this.nmrHours.ValueChanged += new System.EventHandler(this.nmrTime_ValueChanged);
            // 
            // lblHours
            // 
            this.lblHours.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblHours.Location = new System.Drawing.Point(59, 42);
            this.lblHours.Name = "lblHours";
            this.lblHours.Size = new System.Drawing.Size(18, 20);
            this.lblHours.Text = "h";
            // 
            // nmrMinutes
            // 
            this.nmrMinutes.Location = new System.Drawing.Point(84, 40);
            this.nmrMinutes.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.nmrMinutes.Name = "nmrMinutes";
            this.nmrMinutes.Size = new System.Drawing.Size(50, 22);
            this.nmrMinutes.TabIndex = 2;
            this.nmrMinutes.ValueChanged += new System.EventHandler(this.nmrTime_ValueChanged);
            // 
            // lblMinutes
            // 
            this.lblMinutes.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblMinutes.Location = new System.Drawing.Point(136, 42);
            this.lblMinutes.Name = "lblMinutes";
            this.lblMinutes.Size = new System.Drawing.Size(18, 20);
            this.lblMinutes.Text = "m";
            // 
            // nmrSeconds
            // 
            this.nmrSeconds.Location = new System.Drawing.Point(161, 40);
            this.nmrSeconds.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.nmrSeconds.Name = "nmrSeconds";
            this.nmrSeconds.Size = new System.Drawing.Size(50, 22);
            this.nmrSeconds.TabIndex = 3;
            this.nmrSeconds.ValueChanged += new System.EventHandler(this.nmrTime_ValueChanged);
            // 
            // lblSeconds
            // 
            this.lblSeconds.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblSeconds.Location = new System.Drawing.Point(213, 42);
            this.lblSeconds.Name = "lblSeconds";
            this.lblSeconds.Size = new System.Drawing.Size(18, 20);
            this.lblSeconds.Text = "s";
            // 
            // lblTime
            // 
            this.lblTime.Font = new System.Drawing.Font("Tahoma", 28F, System.Drawing.FontStyle.Bold);
            this.lblTime.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblTime.Location = new System.Drawing.Point(0, 110);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(240, 48);
            this.lblTime.Text = "00:00:00";
            this.lblTime.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pictStartStop
            // 
            this.pictStartStop.Location = new System.Drawing.Point(0, 240);
            this.pictStartStop.Name = "pictStartStop";
            this.pictStartStop.Size = new System.Drawing.Size(120, 44);
            this.pictStartStop.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictStartStop.Click += new System.EventHandler(this.pictStartStop_Click);
            this.pictStartStop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictStartStop_MouseDown);
            this.pictStartStop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictStartStop_MouseUp);
            // 
            // pictReset
            // 
            this.pictReset.Location = new System.Drawing.Point(120, 240);
            this.pictReset.Name = "pictReset";
            this.pictReset.Size = new System.Drawing.Size(120, 44);
            this.pictReset.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictReset.Click += new System.EventHandler(this.pictReset_Click);
            this.pictReset.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictReset_MouseDown);
            this.pictReset.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictReset_MouseUp);
            // 
            // pictBack
            // 
            this.pictBack.Location = new System.Drawing.Point(0, 284);
            this.pictBack.Name = "pictBack";
            this.pictBack.Size = new System.Drawing.Size(120, 36);
            this.pictBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictBack.Tag = "p26";
            this.pictBack.Click += new System.EventHandler(this.pictBack_Click);
            this.pictBack.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictBack_MouseDown);
            this.pictBack.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictBack_MouseUp);
            // 
            // pictOptions
            // 
            this.pictOptions.Location = new System.Drawing.Point(120, 284);
            this.pictOptions.Name = "pictOptions";
            this.pictOptions.Size = new System.Drawing.Size(120, 36);
            this.pictOptions.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictOptions.Tag = "p23";
            this.pictOptions.Click += new System.EventHandler(this.pictOptions_Click);
            this.pictOptions.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictOptions_MouseDown);
            this.pictOptions.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictOptions_MouseUp);
            // 
            // tmrCountdown
            // 
            this.tmrCountdown.Interval = 200;
            this.tmrCountdown.Tick += new System.EventHandler(this.tmrCountdown_Tick);
            // 
            // tmrAlarm
            // 
            this.tmrAlarm.Interval = 100;
            this.tmrAlarm.Tick += new System.EventHandler(this.tmrAlarm_Tick);
            // 
            // frmCountdown
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(48)))), ((int)(((byte)(41)))));
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.lblCountdown);
            this.Controls.Add(this.nmrHours);
            this.Controls.Add(this.lblHours);
            this.Controls.Add(this.nmrMinutes);
            this.Controls.Add(this.lblMinutes);
            this.Controls.Add(this.nmrSeconds);
            this.Controls.Add(this.lblSeconds);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.pictStartStop);
            this.Controls.Add(this.pictReset);
            this.Controls.Add(this.pictBack);
            this.Controls.Add(this.pictOptions);
            this.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "frmCountdown";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "G-Watch: Countdown";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmCountdown_Closing);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Set through MyMother; pictOptions_Click calls through it, so it must be set before the
        /// options button is pressed.
        /// </summary>
        private frmStopWatch StartMother;

        // seconds left, and while running the tick count when they run out
        internal ulong Rest = 0;
        /// <summary>
        /// The Environment.TickCount value, in milliseconds, at which the rest reaches zero; it is
        /// read only while IsRunning.
        /// </summary>
        private int EndTick;
        internal bool IsRunning = false;
        internal SNDAudio Sound = null;

        public frmCountdown()
        {
            InitializeComponent();

            this.BackColor = Variables.BGColor;
            Functions.SetColor(ref this.lblCountdown);
            Functions.SetColor(ref this.lblHours);
            Functions.SetColor(ref this.lblMinutes);
            Functions.SetColor(ref this.lblSeconds);
            Functions.SetColor(ref this.lblTime);
            Functions.ResizeAll(this);

            Functions.LoadImage(ref pictReset, Images.Reset);
            Functions.LoadImage(ref pictBack, Images.SlideDown);
            Functions.LoadImage(ref pictOptions, Images.Options);
            ShowCountdown();
        }

        public void MyMother(frmStopWatch frmMother)
        {
            StartMother = frmMother;
        }
        #endregion

        #region "Countdown"
        /// <summary>
        /// A new time set while the countdown does not run replaces the rest.
        /// </summary>
        private void nmrTime_ValueChanged(object sender, EventArgs e)
        {
            // While running, spinner changes are ignored so they do not overwrite the live rest;
            // Reset clears IsRunning first, so its call here reloads the set time.
            if (IsRunning)
                return;
            // 1 h 2 m 5 s gives 3600 + 120 + 5 = 3725; the spinner maxima limit Rest to 99 h 59 m
            // 59 s, which is 359999 s.
            Rest = (ulong)(nmrHours.Value * 3600 + nmrMinutes.Value * 60 + nmrSeconds.Value);
            ShowCountdown();
        }

        internal void StartStop()
        {
            if (IsRunning)
            {
                // A last update before pausing keeps Rest at the time really left, rounded up to
                // whole seconds, so the next start resumes from it; Rest can also reach zero here
                // and start the alarm.
                CountdownTick();
                IsRunning = false;
            }
            else if (Rest > 0)
            {
                // Nothing starts when Rest is 0. Rest is at most 359999 s, so Rest * 1000 fits in
                // an int.
                EndTick = Environment.TickCount + (int)Rest * 1000;
                IsRunning = true;
            }
            tmrCountdown.Enabled = IsRunning;
            ShowCountdown();
        }

        internal void Reset()
        {
            IsRunning = false;
            tmrCountdown.Enabled = false;
            AlarmStop();
            nmrTime_ValueChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Counts the rest down; at zero the countdown stops and the alarm starts, once.
        /// </summary>
        internal void CountdownTick()
        {
            if (!IsRunning)
                return;
            // Left is in milliseconds and is rounded up: 1500 ms gives 2 s, 1 ms gives 1 s, and 0
            // or less gives 0.
            int Left = EndTick - Environment.TickCount;
            Rest = Left > 0 ? (ulong)((Left + 999) / 1000) : 0;
            ShowCountdown();
            if (Rest == 0)
            {
                // IsRunning is cleared before the alarm starts, so the next tick returns early and
                // the alarm starts only once.
                IsRunning = false;
                tmrCountdown.Enabled = false;
                ShowCountdown();
                AlarmStart();
                // The message waits in its own timer until this tick has returned.
                tmrAlarm.Enabled = true;
            }
        }

        private void ShowCountdown()
        {
            lblTime.Text = Functions.FormatCountdownTime(Rest);
            pictStartStop.Image = IsRunning ? Images.Stop : Images.Start;
        }

        private void tmrCountdown_Tick(object sender, EventArgs e)
        {
            CountdownTick();
        }
        #endregion

        #region "Alarm"
        /// <summary>
        /// Vibrates when CVibrate is set, and plays CSound: repeated through SNDAudio, or opened
        /// with the shell in alternative playback mode.
        /// </summary>
        internal void AlarmStart()
        {
            if (Variables.CVibrate)
                Functions.VibrateStart();
            if (Variables.AlternativePlayback)
            {
                // The shell opens CSound with the program registered for its type; Sound stays
                // null, so AlarmStop has nothing to dispose in this mode.
                ProcessStartInfo Proc = new ProcessStartInfo();
                Proc.UseShellExecute = true;
                Proc.FileName = Variables.CSound;
                try
                {
                    Process.Start(Proc);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "G-Watch error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            else
            {
                // Each alarm gets a new player, kept in Sound until AlarmStop disposes it.
                Sound = new SNDAudio();
                Sound.AddSong(Variables.CSound);
                Sound.InitIndex();
                Sound.Play();
            }
        }

        private void AlarmStop()
        {
            // Disabling tmrAlarm keeps a pending message from appearing after Reset or after
            // closing.
            tmrAlarm.Enabled = false;
            if (Sound != null)
            {
                Sound.Dispose();
                Sound = null;
            }
            if (Variables.CVibrate)
                Functions.VibrateStop();
        }

        private void tmrAlarm_Tick(object sender, EventArgs e)
        {
            // The timer is disabled before the message box opens, because the box's modal loop
            // still dispatches timer ticks; otherwise a new box would open every 100 ms.
            tmrAlarm.Enabled = false;
            MessageBox.Show("The countdown has finished.", "G-Watch", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            // The alarm keeps going until the user dismisses the message.
            AlarmStop();
        }
        #endregion

        #region "Buttons"
        private void pictStartStop_Click(object sender, EventArgs e)
        {
            StartStop();
        }

        private void pictReset_Click(object sender, EventArgs e)
        {
            Reset();
        }

        private void pictBack_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void pictOptions_Click(object sender, EventArgs e)
        {
            frmOptions myForm = StartMother.ShowOptions();
            myForm.ShowCountdown();
        }

        private void frmCountdown_Closing(object sender, CancelEventArgs e)
        {
            tmrCountdown.Enabled = false;
            AlarmStop();
        }

        private void pictStartStop_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            // The pressed image stays until MouseUp, which restores it through ShowCountdown
            // because the image depends on IsRunning.
            pictStartStop.Image = Functions.SetPress(pictStartStop);
        }

        private void pictStartStop_MouseUp(object sender, MouseEventArgs e)
        {
            ShowCountdown();
        }

        private void pictReset_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictReset.Image = Functions.SetPress(pictReset);
        }

        private void pictReset_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictReset, Images.Reset);
        }

        private void pictBack_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictBack.Image = Functions.SetPress(pictBack);
        }

        private void pictBack_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictBack, Images.SlideDown);
        }

        private void pictOptions_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictOptions.Image = Functions.SetPress(pictOptions);
        }

        private void pictOptions_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictOptions, Images.Options);
        }
        #endregion
    }
}
