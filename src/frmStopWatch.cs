/*
 * Runs a stopwatch with splits, GPS distance and speed, and a session log. A 100 ms timer polls
 * the GPS, checks for an automatic split and redraws the time, speed and GPS icon. A 10 s timer
 * keeps the device awake during a run and updates the battery icon. StartStop and SplitReset move
 * a run through not started, running and stopped. Each start, stop, split and GPS position is
 * appended, encrypted, to a session file that NewSession creates when a run starts with GPS on.
 * Taps and hardware keys drive the same methods, but while the display is off a tap only wakes it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using GWatch.IO.Serial.GPS;

namespace GWatch
{
    public class frmStopWatch : Form
    {
        #region "Init Form"

        private Label lblTime;
        private Label lblSplits;
        private Label lblDistance;
        private Label lblSpeed;
        private Label lblAltitude;
        private PictureBox pictGPS;
        private PictureBox pictBattery;
        private PictureBox pictStartStop;
        private PictureBox pictSplitReset;
        private PictureBox pictExit;
        private PictureBox pictDisplayOff;
        private PictureBox pictOptions;
        private Timer tmrWatch;
        private Timer tmrStatus;

        private void InitializeComponent()
        {
            this.lblTime = new System.Windows.Forms.Label();
            this.lblSplits = new System.Windows.Forms.Label();
            this.lblDistance = new System.Windows.Forms.Label();
            this.lblSpeed = new System.Windows.Forms.Label();
            this.lblAltitude = new System.Windows.Forms.Label();
            this.pictGPS = new System.Windows.Forms.PictureBox();
            this.pictBattery = new System.Windows.Forms.PictureBox();
            this.pictStartStop = new System.Windows.Forms.PictureBox();
            this.pictSplitReset = new System.Windows.Forms.PictureBox();
            this.pictExit = new System.Windows.Forms.PictureBox();
            this.pictDisplayOff = new System.Windows.Forms.PictureBox();
            this.pictOptions = new System.Windows.Forms.PictureBox();
            this.tmrWatch = new System.Windows.Forms.Timer();
            this.tmrStatus = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // lblTime
            // 
            this.lblTime.Font = new System.Drawing.Font("Tahoma", 28F, System.Drawing.FontStyle.Bold);
            this.lblTime.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblTime.Location = new System.Drawing.Point(0, 40);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(240, 48);
            this.lblTime.Text = "00:00.000";
            this.lblTime.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblTime.Click += new System.EventHandler(this.frmStopWatch_Click);
            // 
            // lblSplits
            // 
            this.lblSplits.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.lblSplits.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblSplits.Location = new System.Drawing.Point(7, 92);
            this.lblSplits.Name = "lblSplits";
            this.lblSplits.Size = new System.Drawing.Size(226, 96);
            this.lblSplits.Click += new System.EventHandler(this.frmStopWatch_Click);
            // 
            // lblDistance
            // 
            this.lblDistance.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblDistance.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblDistance.Location = new System.Drawing.Point(7, 192);
            this.lblDistance.Name = "lblDistance";
            this.lblDistance.Size = new System.Drawing.Size(110, 20);
            this.lblDistance.Click += new System.EventHandler(this.frmStopWatch_Click);
            // 
            // lblSpeed
            // 
            this.lblSpeed.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblSpeed.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblSpeed.Location = new System.Drawing.Point(117, 192);
            this.lblSpeed.Name = "lblSpeed";
            this.lblSpeed.Size = new System.Drawing.Size(116, 20);
            this.lblSpeed.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblSpeed.Click += new System.EventHandler(this.frmStopWatch_Click);
            // 
            // lblAltitude
            // 
            this.lblAltitude.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblAltitude.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblAltitude.Location = new System.Drawing.Point(7, 214);
            this.lblAltitude.Name = "lblAltitude";
            this.lblAltitude.Size = new System.Drawing.Size(226, 20);
            this.lblAltitude.Click += new System.EventHandler(this.frmStopWatch_Click);
            // 
            // pictGPS
            // 
            this.pictGPS.Location = new System.Drawing.Point(0, 0);
            this.pictGPS.Name = "pictGPS";
            this.pictGPS.Size = new System.Drawing.Size(36, 36);
            this.pictGPS.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictGPS.Click += new System.EventHandler(this.pictGPS_Click);
            this.pictGPS.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictGPS_MouseDown);
            this.pictGPS.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictGPS_MouseUp);
            // 
            // pictBattery
            // 
            this.pictBattery.Location = new System.Drawing.Point(204, 0);
            this.pictBattery.Name = "pictBattery";
            this.pictBattery.Size = new System.Drawing.Size(36, 36);
            this.pictBattery.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictBattery.Click += new System.EventHandler(this.frmStopWatch_Click);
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
            // pictSplitReset
            // 
            this.pictSplitReset.Location = new System.Drawing.Point(120, 240);
            this.pictSplitReset.Name = "pictSplitReset";
            this.pictSplitReset.Size = new System.Drawing.Size(120, 44);
            this.pictSplitReset.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictSplitReset.Click += new System.EventHandler(this.pictSplitReset_Click);
            this.pictSplitReset.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictSplitReset_MouseDown);
            this.pictSplitReset.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictSplitReset_MouseUp);
            // 
            // pictExit
            // 
            this.pictExit.Location = new System.Drawing.Point(0, 284);
            this.pictExit.Name = "pictExit";
            this.pictExit.Size = new System.Drawing.Size(80, 36);
            this.pictExit.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictExit.Tag = "p20";
            this.pictExit.Click += new System.EventHandler(this.pictExit_Click);
            this.pictExit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictExit_MouseDown);
            this.pictExit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictExit_MouseUp);
            // 
            // pictDisplayOff
            // 
            this.pictDisplayOff.Location = new System.Drawing.Point(80, 284);
            this.pictDisplayOff.Name = "pictDisplayOff";
            this.pictDisplayOff.Size = new System.Drawing.Size(80, 36);
            this.pictDisplayOff.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictDisplayOff.Tag = "p18";
            this.pictDisplayOff.Click += new System.EventHandler(this.pictDisplayOff_Click);
            this.pictDisplayOff.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictDisplayOff_MouseDown);
            this.pictDisplayOff.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictDisplayOff_MouseUp);
            // 
            // pictOptions
            // 
            this.pictOptions.Location = new System.Drawing.Point(160, 284);
            this.pictOptions.Name = "pictOptions";
            this.pictOptions.Size = new System.Drawing.Size(80, 36);
            this.pictOptions.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictOptions.Tag = "p23";
            this.pictOptions.Click += new System.EventHandler(this.pictOptions_Click);
            this.pictOptions.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictOptions_MouseDown);
            this.pictOptions.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictOptions_MouseUp);
            // 
            // tmrWatch
            // 
            this.tmrWatch.Enabled = true;
            this.tmrWatch.Interval = 100;
            this.tmrWatch.Tick += new System.EventHandler(this.tmrWatch_Tick);
            // 
            // tmrStatus
            // 
            this.tmrStatus.Enabled = true;
            this.tmrStatus.Interval = 10000;
            this.tmrStatus.Tick += new System.EventHandler(this.tmrStatus_Tick);
            // 
            // frmStopWatch
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(48)))), ((int)(((byte)(41)))));
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.lblSplits);
            this.Controls.Add(this.lblDistance);
            this.Controls.Add(this.lblSpeed);
            this.Controls.Add(this.lblAltitude);
            this.Controls.Add(this.pictGPS);
            this.Controls.Add(this.pictBattery);
            this.Controls.Add(this.pictStartStop);
            this.Controls.Add(this.pictSplitReset);
            this.Controls.Add(this.pictExit);
            this.Controls.Add(this.pictDisplayOff);
            this.Controls.Add(this.pictOptions);
            this.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "frmStopWatch";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "G-Watch";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Click += new System.EventHandler(this.frmStopWatch_Click);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmStopWatch_KeyUp);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmStopWatch_Closing);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The watch counts while IsRunning. A run lasts from Start until Reset, with StopTime and
        /// Resume in between; Elapsed holds the time counted before the last (re)start.
        /// </summary>
        private bool IsRunning = false;
        private bool IsStarted = false;
        /// <summary>
        /// Environment.TickCount at the last start or resume; read only while IsRunning.
        /// </summary>
        private int StartTick;
        private int Elapsed;
        /// <summary>
        /// Run time of the last split, from which ShowTime takes the running lap.
        /// </summary>
        private int LastSplit;
        /// <summary>
        /// Count of automatic splits fired so far; the next one is due at (AutoSplits + 1) ×
        /// AutoSplitInt.
        /// </summary>
        private int AutoSplits;
        /// <summary>
        /// Split times in ms from the start of the run, oldest first.
        /// </summary>
        private ArrayList Splits = new ArrayList();

        // GPS: kilometres of the run, the time of the last fix handled and the receiver's movement
        private decimal Distance;
        /// <summary>
        /// SatTime of the last fix handled, so the same fix is never counted twice.
        /// </summary>
        private DateTime LastFix;
        /// <summary>
        /// The GPS object whose Movement event feeds Mov; when Variables.gps changes, CheckGPS
        /// attaches to the new one.
        /// </summary>
        private MyGPS MovementGPS;
        private Movement Mov;

        // the session file of the run, "" while none is recorded
        private string SessionFile = "";

        private HardwareButton[] hwb = new HardwareButton[7];

        public frmStopWatch()
        {
            //
            // required by windows forms
            InitializeComponent();

            // hardware buttons, as frmOptions sets them up
            try
            {
                // i = 1 maps to ApplicationKey1 and i = 6 to ApplicationKey6, while slot 0 stays
                // null; if setting up the keys throws, the form still opens.
                for (int i = 1; i < hwb.Length; i++)
                {
                    hwb[i] = new HardwareButton();
                    hwb[i].AssociatedControl = this;
                    hwb[i].HardwareKey = (HardwareKeys)((int)HardwareKeys.ApplicationKey1 + i - 1);
                }
            }
            catch
            {
            }

            //
            // resize all: the design is 240x320
            //
            Variables.ScreenRatioX = Screen.PrimaryScreen.Bounds.Width / 240.0;
            // Ratios against the 240x320 design, set before ResizeAll; a 480x640 screen gives 2.0
            // on both axes.
            Variables.ScreenRatioY = Screen.PrimaryScreen.Bounds.Height / 320.0;
            Functions.ResizeAll(this);

            ApplySkin();

            // With AlwaysOn the display is forced on from the start.
            if (Variables.AlwaysOn)
            {
                Functions.ForcePower();
            }
        }

        /// <summary>
        /// Reloads the images and colours of the current skin, as frmOptions asks after a skin
        /// change.
        /// </summary>
        public void LoadSkin()
        {
            // LoadImage keeps pressed images it already has, so the old skin's are dropped first.
            Array.Clear(Variables.PressedBmp, 0, Variables.PressedBmp.Length);
            Array.Clear(Variables.DisabledBmp, 0, Variables.DisabledBmp.Length);
            Images.SplitP = Images.ResetP = Images.GPSOnP = Images.GPSOffP = Images.GPSWaitP = null;
            Functions.LoadImages();
            ApplySkin();
        }

        /// <summary>
        /// Sets colours and images from the current skin, then redraws the buttons that depend on
        /// the run's state, the GPS icon and the battery icon at once, rather than after up to 10 s
        /// of the status timer.
        /// </summary>
        private void ApplySkin()
        {
            this.BackColor = Variables.BGColor;
            Functions.SetColor(ref this.lblTime);
            Functions.SetColor(ref this.lblSplits);
            Functions.SetColor(ref this.lblDistance);
            Functions.SetColor(ref this.lblSpeed);
            Functions.SetColor(ref this.lblAltitude);
            pictExit.Image = Images.Exit;
            pictDisplayOff.Image = Images.DisplayOff;
            pictOptions.Image = Images.Options;
            ShowButtons();
            ShowGPS();
            tmrStatus_Tick(this, EventArgs.Empty);
        }
        #endregion

        #region "Stopwatch"
        /// <summary>
        /// The time of the run in ms, without its pauses.
        /// </summary>
        internal int Time()
        {
            // Example: Elapsed 5000 and StartTick 100000 at TickCount 103000 give 8000 ms; while
            // stopped, only Elapsed counts.
            if (IsRunning)
                return Elapsed + (Environment.TickCount - StartTick);
            return Elapsed;
        }

        internal void StartStop()
        {
            // Taken once, so the record carries the moment of the press.
            string Stamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
            if (IsRunning)
            {
                // Elapsed has to take Time() before IsRunning is cleared, because Time() adds the
                // running stretch only while IsRunning is true.
                Elapsed = Time();
                IsRunning = false;
                Record("StopTime;;;;;" + Stamp);
            }
            else
            {
                if (!IsStarted)
                {
                    IsStarted = true;
                    // NewSession has to come before the Start record, since Record writes nothing
                    // while SessionFile is empty.
                    NewSession();
                    Record("Start;;;;;" + Stamp);
                }
                else
                {
                    Record("Resume;;;;;" + Stamp);
                }
                // StartTick is reset on every start and resume, so a paused stretch is never
                // counted.
                StartTick = Environment.TickCount;
                IsRunning = true;
            }
            ShowButtons();
            ShowTime();
        }

        /// <summary>
        /// Splits while the watch runs, resets the run while it is stopped.
        /// </summary>
        internal void SplitReset()
        {
            // Before the first start a press does nothing, and a run is reset only while it is
            // stopped.
            if (IsRunning)
            {
                Split();
            }
            else if (IsStarted)
            {
                IsStarted = false;
                Elapsed = 0;
                LastSplit = 0;
                AutoSplits = 0;
                Distance = 0;
                Splits.Clear();
                // With SessionFile empty, the next Start makes a fresh file instead of appending
                // to the old run's.
                SessionFile = "";
                lblSplits.Text = "";
                lblDistance.Text = "";
                lblSpeed.Text = "";
                ShowButtons();
                ShowTime();
            }
        }

        private void Split()
        {
            int T = Time();
            Splits.Add(T);
            Record("Split;;;;;" + T);

            // newest first, with the lap since the split before
            string S = "";
            // Shows at most the five newest splits. Example: splits at 60000 and 130000 ms list
            // split 2 with lap 70000 above split 1 with lap 60000.
            for (int i = Splits.Count - 1; i >= 0 && i >= Splits.Count - 5; i--)
            {
                int Lap = (int)Splits[i] - (i > 0 ? (int)Splits[i - 1] : 0);
                S += (i + 1) + ".  " + Functions.FormatTime((int)Splits[i]) + "   " + Functions.FormatTime(Lap) + "\r\n";
            }
            lblSplits.Text = S;
            LastSplit = T;
        }

        /// <summary>
        /// Splits each time the run passes the next multiple of AutoSplitInt in the unit
        /// AutoSplitUnit: 0 minutes, 1 kilometers, 2 miles, 3 seconds, 4 meters, 5 feet.
        /// </summary>
        internal void AutoSplit()
        {
            if (!IsRunning || Variables.AutoSplitInt <= 0)
                return;
            // Distance is kept in kilometres; the metre value feeds the metre, mile and foot
            // units.
            decimal Meters = Distance * 1000;
            decimal Value = 0;
            switch (Variables.AutoSplitUnit)
            {
                case 0: Value = Time() / 60000m; break;
                case 1: Value = Distance; break;
                case 2: Value = Misc.MetersToMiles(Meters); break;
                case 3: Value = Time() / 1000m; break;
                case 4: Value = Meters; break;
                case 5: Value = Misc.MetersToFeet(Meters); break;
            }
            // With AutoSplitInt 1 in kilometres and AutoSplits 1, a Distance of 2.05 reaches 2 and
            // fires the second split. Only one split fires per call, so a jump past several
            // multiples catches up one tick at a time.
            if (Value >= (AutoSplits + 1) * Variables.AutoSplitInt)
            {
                AutoSplits++;
                Split();
            }
        }

        private void ShowTime()
        {
            // with LapTime the main time is the running lap
            if (Variables.LapTime)
                lblTime.Text = Functions.FormatTime(Time() - LastSplit);
            else
                lblTime.Text = Functions.FormatTime(Time());
            // Speed is shown only once both distance and time are above zero, so FormatSpeed never
            // gets zero seconds; otherwise the last text stays.
            if (Distance > 0 && Time() > 0)
                lblSpeed.Text = Functions.FormatSpeed((double)Distance * 1000, Time() / 1000.0);
        }

        private void ShowButtons()
        {
            // Start before the first start, Stop while running and Resume while stopped; the
            // second button splits unless a stopped run can be reset.
            if (IsRunning)
                pictStartStop.Image = Images.Stop;
            else if (IsStarted)
                pictStartStop.Image = Images.Resume;
            else
                pictStartStop.Image = Images.Start;

            if (IsRunning || !IsStarted)
                pictSplitReset.Image = Images.Split;
            else
                pictSplitReset.Image = Images.Reset;
        }

        private void tmrWatch_Tick(object sender, EventArgs e)
        {
            // CheckGPS goes first so that a leg found in this tick counts toward the auto split
            // and the speed shown.
            CheckGPS();
            AutoSplit();
            ShowTime();
            ShowGPS();
        }
        #endregion

        #region "GPS and session"
        /// <summary>
        /// Handles each new fix: while the watch runs it adds the leg to the distance and records
        /// the position.
        /// </summary>
        internal void CheckGPS()
        {
            MyGPS gps = Variables.gps;
            if (gps != MovementGPS)
            {
                // the speed comes with the Movement event of each GPS the options start
                MovementGPS = gps;
                // Mov is cleared so that a speed from the previous receiver is not recorded.
                Mov = null;
                if (gps != null)
                    gps.Movement += new GWatch.GPSBluetooth.GPS.MovementEventHandler(gps_Movement);
            }
            // Nothing is done without an active fix, or when its SatTime equals that of the fix
            // handled last.
            if (gps == null || gps.Pos == null || gps.GpsState != StatusType.Active || gps.Pos.SatTime == LastFix)
                return;
            Position P = gps.Pos;
            // LastFix is set before the running check, so a fix seen while stopped is not reused
            // after a resume.
            LastFix = P.SatTime;
            lblAltitude.Text = Functions.FormatAltitude(P.Altitude);
            // the leg is taken at every fix, so ground covered while stopped is not counted
            decimal Leg = gps.CalculateDistance(Units.Kilometers);
            if (!IsRunning)
                return;

            Distance += Leg;
            lblDistance.Text = Functions.FormatDistance(Distance * 1000);
            // Speed is 0 until the first Movement event arrives.
            decimal Speed = Mov == null ? 0 : Mov.SpeedKph;
            // Invariant culture writes a period as decimal sign whatever the device's settings.
            // Like every record, a position line has six semicolon-separated fields, ending with
            // the run time in ms.
            CultureInfo ci = CultureInfo.InvariantCulture;
            Record("Pos;" + P.Latitude_Decimal.ToString(ci) + ";" + P.Longitude_Decimal.ToString(ci) + ";" +
                P.Altitude.ToString(ci) + ";" + Speed.ToString(ci) + ";" + Time());
        }

        private void gps_Movement(object sender, Movement mov)
        {
            Mov = mov;
        }

        private void ShowGPS()
        {
            // GPSOff when GPS is switched off or there is no receiver, GPSOn only while the fix is
            // active and the receiver running, and GPSWait otherwise.
            Bitmap B = Images.GPSOff;
            if (Variables.GPSOn && Variables.gps != null)
                B = Variables.gps.GpsState == StatusType.Active && Variables.gps.State == States.Running ? Images.GPSOn : Images.GPSWait;
            Functions.LoadImage(ref pictGPS, B);
        }

        /// <summary>
        /// Starts the session file of a run while GPS is on: sessions\yyyyMMdd_HHmmss_NNN.txt, NNN
        /// the next free number from 001.
        /// </summary>
        private void NewSession()
        {
            SessionFile = "";
            // Without GPS no file is made, and Record then writes nothing for the whole run.
            if (!Variables.GPSOn)
                return;
            string Folder = Functions.StartupPath + "\\sessions";
            if (!Directory.Exists(Folder))
                Directory.CreateDirectory(Folder);
            string Stamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
            int i = 1;
            // Stamps are to the second; if _001 and _002 exist for the same stamp, the file gets
            // _003.
            while (File.Exists(Folder + "\\" + Stamp + "_" + i.ToString("D3") + ".txt"))
                i++;
            SessionFile = Folder + "\\" + Stamp + "_" + i.ToString("D3") + ".txt";
        }

        /// <summary>
        /// Appends one encrypted record to the session file; the exports of frmOptions read them.
        /// </summary>
        private void Record(string Line)
        {
            // The file is opened, appended to and closed for each record, so it is complete after
            // every line.
            if (SessionFile == "")
                return;
            StreamWriter SW = File.AppendText(SessionFile);
            // Each line is encrypted on its own with Variables.KeySeed.
            SW.WriteLine(Crypto.encrypt3des(Line, Variables.KeySeed));
            SW.Close();
        }
        #endregion

        #region "Buttons"
        /// <summary>
        /// While the display is off, a tap only turns it on again.
        /// </summary>
        private bool WakeUp()
        {
            // Returns true when the tap was used to wake the display, and the caller then does
            // nothing else.
            if (!Variables.IsDisplayOff)
                return false;
            Functions.ForcePower();
            return true;
        }

        private void frmStopWatch_Click(object sender, EventArgs e)
        {
            // Taps on the labels, the battery icon and the form itself only wake the display.
            WakeUp();
        }

        private void pictStartStop_Click(object sender, EventArgs e)
        {
            if (WakeUp()) return;
            StartStop();
        }

        private void pictSplitReset_Click(object sender, EventArgs e)
        {
            if (WakeUp()) return;
            SplitReset();
        }

        private void pictGPS_Click(object sender, EventArgs e)
        {
            if (WakeUp()) return;
            frmOptions myForm = ShowOptions();
            myForm.ShowGPS();
        }

        private void pictOptions_Click(object sender, EventArgs e)
        {
            if (WakeUp()) return;
            ShowOptions();
        }

        internal frmOptions ShowOptions()
        {
            // Turns off this form's key preview while the options form is open.
            this.KeyPreview = false;
            frmOptions myForm = new frmOptions();
            myForm.MyMother(this);
            myForm.Show();
            return myForm;
        }

        private void pictDisplayOff_Click(object sender, EventArgs e)
        {
            if (WakeUp()) return;
            Functions.ForceSuspend();
        }

        private void pictExit_Click(object sender, EventArgs e)
        {
            if (WakeUp()) return;
            // Exit opens the main menu instead of closing this form.
            frmMainMenu myForm = new frmMainMenu();
            myForm.MyMother(this);
            myForm.Show();
        }

        private void pictStartStop_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictStartStop.Image = Functions.SetPress(pictStartStop);
        }

        private void pictStartStop_MouseUp(object sender, MouseEventArgs e)
        {
            // The image goes back through ShowButtons because it depends on the run's state.
            ShowButtons();
        }

        private void pictSplitReset_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictSplitReset.Image = Functions.SetPress(pictSplitReset);
        }

        private void pictSplitReset_MouseUp(object sender, MouseEventArgs e)
        {
            ShowButtons();
        }

        private void pictGPS_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictGPS.Image = Functions.SetPress(pictGPS);
        }

        private void pictGPS_MouseUp(object sender, MouseEventArgs e)
        {
            ShowGPS();
        }

        private void pictExit_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictExit.Image = Functions.SetPress(pictExit);
        }

        private void pictExit_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictExit, Images.Exit);
        }

        private void pictDisplayOff_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictDisplayOff.Image = Functions.SetPress(pictDisplayOff);
        }

        private void pictDisplayOff_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictDisplayOff, Images.DisplayOff);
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

        /// <summary>
        /// A key does the job it is assigned in the options, by the names frmOptions stores. With
        /// BacklightOffAfterKeyPress a start/stop or split key leaves a display that is off off;
        /// any other key turns it on.
        /// </summary>
        internal void frmStopWatch_KeyUp(object sender, KeyEventArgs e)
        {
            // Off is read before the key acts. A name that is "" never matches an assignment.
            // Example: the backlight key pressed while the display is off falls through to the
            // last branch and turns the display on.
            string Key = KeyName(e.KeyCode);
            bool Off = Variables.IsDisplayOff;
            if (Key != "" && (Key == Variables.ButtonStartStop || Key == Variables.ButtonSplit))
            {
                if (Key == Variables.ButtonStartStop)
                    StartStop();
                else
                    SplitReset();
                if (Off && !Variables.BacklightOffAfterKeyPress)
                    Functions.ForcePower();
            }
            else if (Key != "" && Key == Variables.ButtonBacklight && !Off)
            {
                Functions.ForceSuspend();
            }
            else if (Off)
            {
                Functions.ForcePower();
            }
        }

        private static string KeyName(Keys Code)
        {
            // Maps these six codes to "Windows 1" to "Windows 6"; Keys.C | Keys.F17 gives "Windows
            // 3".
            if (Code >= (Keys.A | Keys.F17) && Code <= (Keys.F | Keys.F17))
                return "Windows " + (Code - (Keys.A | Keys.F17) + 1);
            switch (Code)
            {
                case Keys.Up: return "Up";
                case Keys.Down: return "Down";
                case Keys.Left: return "Left";
                case Keys.Right: return "Right";
                case Keys.Enter: return "Enter";
            }
            // Any other key has no name, so it can only wake the display.
            return "";
        }
        #endregion

        private void tmrStatus_Tick(object sender, EventArgs e)
        {
            // keeps the device from going idle while the watch runs
            if (IsRunning)
                Functions.SystemIdleTimerReset();

            Bitmap B;
            // 255 is taken as unknown; otherwise 0–12 shows b0, 13–37 b25, 38–62 b50, 63–87 b75
            // and 88 or more b100, with AC power taking precedence over all of them.
            int Level = Functions.GetBatteryLevel();
            if (Functions.GetACDC())
                B = Images.AC;
            else if (Level == 255)
                B = Images.bUnknown;
            else if (Level < 13)
                B = Images.b0;
            else if (Level < 38)
                B = Images.b25;
            else if (Level < 63)
                B = Images.b50;
            else if (Level < 88)
                B = Images.b75;
            else
                B = Images.b100;
            Functions.LoadImage(ref pictBattery, B);
        }

        private void frmStopWatch_Closing(object sender, CancelEventArgs e)
        {
            // The timers stop first, so no tick reaches the GPS after it is disposed.
            tmrWatch.Enabled = false;
            tmrStatus.Enabled = false;
            if (Variables.gps != null)
            {
                Variables.gps.Dispose();
                // Cleared so that later checks of Variables.gps see no receiver.
                Variables.gps = null;
            }
            Functions.PowerPolicyNotify(Functions.PPN_UNATTENDEDMODE, false);
        }
    }
}
