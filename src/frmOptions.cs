/*
 * Builds and runs the options screen of a stopwatch on a Windows Mobile device. When the form is
 * built, its eight tabs are filled from the static Variables class, and the user edits them
 * through image toggles and arrow pictures. SaveOptions writes everything back to Variables and to
 * disk when the form closes without Cancel. Each on/off setting lives in a hidden CheckBox whose
 * CheckedChanged handler swaps two stacked pictures, so that checkbox is the only holder of the
 * state. The Sessions tab lists one month's session files and exports the chosen one as CSV, KML
 * or GPX by decrypting it line by line, while the Skins tab places one thumbnail per skin folder
 * and a 20 ms timer slides them around the chosen one. MyMother must be called with the main form
 * before this form closes, because Closing hands focus back to it and a skin change reloads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Drawing.Imaging;
using System.IO;
using Microsoft.WindowsMobile.SharedSource.Bluetooth;
using Microsoft.WindowsCE.Forms;

namespace GWatch
{
    /// <summary>
    /// Created with the main form passed in through MyMother, shown, and then disposed by its own
    /// Closing handler. ShowGPS and ShowCountdown let the caller open it on a given tab.
    /// </summary>
    public class frmOptions : Form
    {
        #region "Init Form"
        private IContainer components;
        /// <summary>
        /// The main stopwatch form, set through MyMother. Both frmOptions_Closing and SaveOptions
        /// dereference it, so it must be set before the form closes.
        /// </summary>
        private frmStopWatch StartMother;

        private TabControl tabPages;
        private TabPage tabGPS;
        private Panel pnlButtons;
        private PictureBox pictOK;
        private PictureBox pictCancel;
        private PictureBox pictRight;
        private PictureBox pictLeft;
        private Label lblGPSOptions;
        /// <summary>
        /// pictGPSFalse and pictGPSTrue share one location and only one of them is visible at a
        /// time. chkGPS_CheckStateChanged picks which one, so tapping either picture reaches the
        /// same toggle.
        /// </summary>
        private PictureBox pictGPSFalse;
        private PictureBox pictGPSTrue;
        private LinkLabel lblGPS;
        private ComboBox cmbCOMPort;
        private Label lblCOMPort;
        private ComboBox cmbBaudrate;
        private Label lblBaudRate;
        private TabPage tabAbout;
        private Label lblAbout;
        /// <summary>
        /// Hidden checkbox that holds the GPS on/off state. The two GPS pictures and the GPS label
        /// only display and flip it, and SaveOptions reads it as Variables.GPSOn.
        /// </summary>
        private CheckBox chkGPS;
        private TabPage tabOptions;
        private LinkLabel lblMetric;
        private PictureBox pictMetricFalse;
        private PictureBox pictMetricTrue;
        private CheckBox chkMetric;
        private Label lblOptions;
        /// <summary>
        /// Repeat timer for the auto-split arrows. It fires first after 800 ms, and from then on
        /// every 100 ms for as long as an arrow is held.
        /// </summary>
        private Timer tmrUpDown;
        /// <summary>
        /// Panel in the background colour, placed at 82,121 over the right end of nmrAutoSplit
        /// (which spans 49 to 108), so that part of the numeric box is covered.
        /// </summary>
        private Panel pnlOverAutoSplit;
        /// <summary>
        /// Auto-split amount, from 0 to 1200; its Minimum keeps the NumericUpDown default of 0,
        /// which the label beside it calls no auto-split. The unit comes from cmbAutomaticSplit.
        /// </summary>
        private NumericUpDown nmrAutoSplit;
        /// <summary>
        /// Its SelectedIndex is stored as Variables.AutoSplitUnit, so the order of its six items is
        /// part of what gets saved.
        /// </summary>
        private ComboBox cmbAutomaticSplit;
        private Label lblAutomaticSplit;
        private PictureBox pictAutoSplitUp;
        private PictureBox pictAutoSplitDown;
        private Label lblNoAutoSplit;
        private LinkLabel lblUrl;
        private Label lblAboutTitle;
        private TabPage tabSessions;
        private TabPage tabCountdown;
        private CheckBox chkVibrate;
        private PictureBox pictVibrateFalse;
        private PictureBox pictVibrateTrue;
        private Label lblCountdown;
        private LinkLabel lnkVibrate;
        private LinkLabel lblAlternative;
        private PictureBox pictAlternativeTrue;
        private PictureBox pictAlternativeFalse;
        private LinkLabel lblCSound;
        private Label lblSoundfile;
        private CheckBox chkAlternative;
        private Label lblMonth;
        private Label lblYear;
        private PictureBox pictMonthD;
        private PictureBox pictMonthU;
        private PictureBox pictYearU;
        private PictureBox pictYearD;
        private Label lblSessions;
        /// <summary>
        /// Hidden date picker that holds the month being browsed. Setting its Value updates the
        /// year and month labels and reloads the session list through datSession_ValueChanged.
        /// </summary>
        private DateTimePicker datSession;
        private PictureBox pictFileD;
        private PictureBox pictFileU;
        private PictureBox pictKML;
        private PictureBox pictCSV;
        private LinkLabel lblFile;
        /// <summary>
        /// Rename overlay. The constructor brings it to the front so that, when shown, it covers
        /// the session controls beneath it.
        /// </summary>
        private Panel pnlRename;
        private Button btnRename;
        private TextBox txtRename;
        private Label lblRename;
        private Button btnRenameCancel;
        /// <summary>
        /// Soft input panel. It is raised for the rename box, and lowered when the rename panel
        /// closes and in frmOptions_Closing.
        /// </summary>
        private Microsoft.WindowsCE.Forms.InputPanel SIP;
        private PictureBox pictDelete;
        private PictureBox pictGPX;
        private Label lblGPSAccess;
        private PictureBox pictGPSRight;
        private PictureBox pictGPSLeft;
        /// <summary>
        /// Occupies the same place as pnlBluetooth. lblGPSAccess_TextChanged shows at most one of
        /// the two, depending on the chosen driver.
        /// </summary>
        private Panel pnlNMEA;
        private TabPage tabAllOptions;
        private LinkLabel lblLaptime;
        private CheckBox chkLaptime;
        private PictureBox pictLaptimeTrue;
        private PictureBox pictLaptimeFalse;
        private LinkLabel lblAlwaysOn;
        private PictureBox pictAlwaysOnFalse;
        private PictureBox pictAlwaysOnTrue;
        private CheckBox chkAlwaysOn;
        private CheckBox chkVibrateOnClick;
        private LinkLabel lblVibrateOnClick;
        private PictureBox pictVibrateOnClickFalse;
        private PictureBox pictVibrateOnClickTrue;
        private Label lblAllOptions;
        /// <summary>
        /// Second input panel. It is raised while nmrAutoSplit has focus and lowered when it loses
        /// focus or the tab changes through the arrows.
        /// </summary>
        private InputPanel SIP2;
        private TabPage tabSkins;
        private Label lblPreview;
        private Label lblTitle;
        private PictureBox pictSkinRight;
        private PictureBox pictSkinLeft;
        /// <summary>
        /// Holds one thumbnail per skin folder. The constructor adds them and tmrResize_Tick moves
        /// and resizes them.
        /// </summary>
        private Panel pnlImages;
        private LinkLabel lblUrlSkins;
        private Label lblSkin;
        /// <summary>
        /// 20 ms animation timer for the skin thumbnails. It is enabled in the designer and
        /// switched off only while thumbnails are being added and when the form closes.
        /// </summary>
        private Timer tmrResize;
        private TabPage tabHButtons;
        private LinkLabel lblBacklightOnOff;
        private Label lblHButtons;
        private PictureBox pictBacklightOffAfterKeyPressFalse;
        private LinkLabel lblBacklightOffAfterKeyPress;
        /// <summary>
        /// Hidden checkbox for turning the backlight off after start and split, shown through its
        /// own pair of pictures.
        /// </summary>
        private CheckBox chkBacklightOffAfterKeyPress;
        private LinkLabel lblStartStop;
        private LinkLabel lblSplit;
        private PictureBox pictBacklightOffAfterKeyPressTrue;
        /// <summary>
        /// These three labels show the key name assigned to each action: btnString when none is
        /// assigned, or btnAssign while waiting for a key. SaveOptions reads their text back into
        /// Variables.
        /// </summary>
        private LinkLabel lblButtonSplit;
        private LinkLabel lblButtonStartStop;
        private LinkLabel lblButtonBacklight;
        private Panel pnlBluetooth;
        private Label lblBluetooth;
        /// <summary>
        /// Names of the paired devices, added in the same order as BTAddresses so that a selected
        /// index finds the matching address.
        /// </summary>
        private ComboBox cmbBluetooth;
        private Button btnBluetooth;

        /// <summary>
        /// Releases the designer container if there is one, then the base form. frmOptions_Closing
        /// calls Dispose directly.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout at a 240 by 320 base size. The constructor passes it through
        /// Functions.ResizeAll and replaces its colours and images with those of the current skin.
        /// Tabs are added in the order Options, All Options, Sessions, Countdown, GPS, Hardware
        /// buttons, Skins, About, and ShowGPS, ShowCountdown and tabPages_SelectedIndexChanged
        /// depend on these indexes.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabPages = new System.Windows.Forms.TabControl();
            this.tabOptions = new System.Windows.Forms.TabPage();
            this.lblNoAutoSplit = new System.Windows.Forms.Label();
            this.cmbAutomaticSplit = new System.Windows.Forms.ComboBox();
            this.lblAutomaticSplit = new System.Windows.Forms.Label();
            this.pictAutoSplitUp = new System.Windows.Forms.PictureBox();
            this.pictAutoSplitDown = new System.Windows.Forms.PictureBox();
            this.pnlOverAutoSplit = new System.Windows.Forms.Panel();
            this.nmrAutoSplit = new System.Windows.Forms.NumericUpDown();
            this.lblOptions = new System.Windows.Forms.Label();
            this.lblMetric = new System.Windows.Forms.LinkLabel();
            this.pictMetricFalse = new System.Windows.Forms.PictureBox();
            this.pictMetricTrue = new System.Windows.Forms.PictureBox();
            this.chkMetric = new System.Windows.Forms.CheckBox();
            this.tabAllOptions = new System.Windows.Forms.TabPage();
            this.chkVibrateOnClick = new System.Windows.Forms.CheckBox();
            this.lblVibrateOnClick = new System.Windows.Forms.LinkLabel();
            this.pictVibrateOnClickFalse = new System.Windows.Forms.PictureBox();
            this.pictVibrateOnClickTrue = new System.Windows.Forms.PictureBox();
            this.lblAllOptions = new System.Windows.Forms.Label();
            this.lblLaptime = new System.Windows.Forms.LinkLabel();
            this.chkLaptime = new System.Windows.Forms.CheckBox();
            this.pictLaptimeTrue = new System.Windows.Forms.PictureBox();
            this.pictLaptimeFalse = new System.Windows.Forms.PictureBox();
            this.lblAlwaysOn = new System.Windows.Forms.LinkLabel();
            this.pictAlwaysOnFalse = new System.Windows.Forms.PictureBox();
            this.pictAlwaysOnTrue = new System.Windows.Forms.PictureBox();
            this.chkAlwaysOn = new System.Windows.Forms.CheckBox();
            this.tabSessions = new System.Windows.Forms.TabPage();
            this.pictGPX = new System.Windows.Forms.PictureBox();
            this.pictDelete = new System.Windows.Forms.PictureBox();
            this.lblFile = new System.Windows.Forms.LinkLabel();
            this.pictKML = new System.Windows.Forms.PictureBox();
            this.pictCSV = new System.Windows.Forms.PictureBox();
            this.lblMonth = new System.Windows.Forms.Label();
            this.lblYear = new System.Windows.Forms.Label();
            this.pictFileD = new System.Windows.Forms.PictureBox();
            this.pictMonthD = new System.Windows.Forms.PictureBox();
            this.pictFileU = new System.Windows.Forms.PictureBox();
            this.pictMonthU = new System.Windows.Forms.PictureBox();
            this.pictYearU = new System.Windows.Forms.PictureBox();
            this.pictYearD = new System.Windows.Forms.PictureBox();
            this.lblSessions = new System.Windows.Forms.Label();
            this.datSession = new System.Windows.Forms.DateTimePicker();
            this.pnlRename = new System.Windows.Forms.Panel();
            this.btnRenameCancel = new System.Windows.Forms.Button();
            this.btnRename = new System.Windows.Forms.Button();
            this.txtRename = new System.Windows.Forms.TextBox();
            this.lblRename = new System.Windows.Forms.Label();
            this.tabCountdown = new System.Windows.Forms.TabPage();
            this.lblAlternative = new System.Windows.Forms.LinkLabel();
            this.pictAlternativeTrue = new System.Windows.Forms.PictureBox();
            this.pictAlternativeFalse = new System.Windows.Forms.PictureBox();
            this.chkAlternative = new System.Windows.Forms.CheckBox();
            this.lblCSound = new System.Windows.Forms.LinkLabel();
            this.lblSoundfile = new System.Windows.Forms.Label();
            this.lnkVibrate = new System.Windows.Forms.LinkLabel();
            this.chkVibrate = new System.Windows.Forms.CheckBox();
            this.pictVibrateFalse = new System.Windows.Forms.PictureBox();
            this.pictVibrateTrue = new System.Windows.Forms.PictureBox();
            this.lblCountdown = new System.Windows.Forms.Label();
            this.tabGPS = new System.Windows.Forms.TabPage();
            this.pnlNMEA = new System.Windows.Forms.Panel();
            this.lblCOMPort = new System.Windows.Forms.Label();
            this.lblBaudRate = new System.Windows.Forms.Label();
            this.cmbCOMPort = new System.Windows.Forms.ComboBox();
            this.cmbBaudrate = new System.Windows.Forms.ComboBox();
            this.lblGPSAccess = new System.Windows.Forms.Label();
            this.pictGPSRight = new System.Windows.Forms.PictureBox();
            this.pictGPSLeft = new System.Windows.Forms.PictureBox();
            this.chkGPS = new System.Windows.Forms.CheckBox();
            this.lblGPS = new System.Windows.Forms.LinkLabel();
            this.lblGPSOptions = new System.Windows.Forms.Label();
            this.pictGPSFalse = new System.Windows.Forms.PictureBox();
            this.pictGPSTrue = new System.Windows.Forms.PictureBox();
            this.pnlBluetooth = new System.Windows.Forms.Panel();
            this.btnBluetooth = new System.Windows.Forms.Button();
            this.lblBluetooth = new System.Windows.Forms.Label();
            this.cmbBluetooth = new System.Windows.Forms.ComboBox();
            this.tabHButtons = new System.Windows.Forms.TabPage();
            this.lblButtonSplit = new System.Windows.Forms.LinkLabel();
            this.lblButtonStartStop = new System.Windows.Forms.LinkLabel();
            this.lblButtonBacklight = new System.Windows.Forms.LinkLabel();
            this.pictBacklightOffAfterKeyPressTrue = new System.Windows.Forms.PictureBox();
            this.pictBacklightOffAfterKeyPressFalse = new System.Windows.Forms.PictureBox();
            this.lblBacklightOffAfterKeyPress = new System.Windows.Forms.LinkLabel();
            this.chkBacklightOffAfterKeyPress = new System.Windows.Forms.CheckBox();
            this.lblStartStop = new System.Windows.Forms.LinkLabel();
            this.lblSplit = new System.Windows.Forms.LinkLabel();
            this.lblBacklightOnOff = new System.Windows.Forms.LinkLabel();
            this.lblHButtons = new System.Windows.Forms.Label();
            this.tabSkins = new System.Windows.Forms.TabPage();
            this.lblPreview = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pictSkinRight = new System.Windows.Forms.PictureBox();
            this.pictSkinLeft = new System.Windows.Forms.PictureBox();
            this.pnlImages = new System.Windows.Forms.Panel();
            this.lblUrlSkins = new System.Windows.Forms.LinkLabel();
            this.lblSkin = new System.Windows.Forms.Label();
            this.tabAbout = new System.Windows.Forms.TabPage();
            this.lblUrl = new System.Windows.Forms.LinkLabel();
            this.lblAboutTitle = new System.Windows.Forms.Label();
            this.lblAbout = new System.Windows.Forms.Label();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.pictOK = new System.Windows.Forms.PictureBox();
            this.pictCancel = new System.Windows.Forms.PictureBox();
            this.pictRight = new System.Windows.Forms.PictureBox();
            this.pictLeft = new System.Windows.Forms.PictureBox();
            this.tmrUpDown = new System.Windows.Forms.Timer();
            this.SIP = new Microsoft.WindowsCE.Forms.InputPanel();
            this.SIP2 = new Microsoft.WindowsCE.Forms.InputPanel();
            this.tmrResize = new System.Windows.Forms.Timer();
            this.tabPages.SuspendLayout();
            this.tabOptions.SuspendLayout();
            this.tabAllOptions.SuspendLayout();
            this.tabSessions.SuspendLayout();
            this.pnlRename.SuspendLayout();
            this.tabCountdown.SuspendLayout();
            this.tabGPS.SuspendLayout();
            this.pnlNMEA.SuspendLayout();
            this.pnlBluetooth.SuspendLayout();
            this.tabHButtons.SuspendLayout();
            this.tabSkins.SuspendLayout();
            this.tabAbout.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPages
            // 
            this.tabPages.Controls.Add(this.tabOptions);
            this.tabPages.Controls.Add(this.tabAllOptions);
            this.tabPages.Controls.Add(this.tabSessions);
            this.tabPages.Controls.Add(this.tabCountdown);
            this.tabPages.Controls.Add(this.tabGPS);
            this.tabPages.Controls.Add(this.tabHButtons);
            this.tabPages.Controls.Add(this.tabSkins);
            this.tabPages.Controls.Add(this.tabAbout);
            this.tabPages.Location = new System.Drawing.Point(0, 0);
            this.tabPages.Name = "tabPages";
            this.tabPages.SelectedIndex = 0;
            this.tabPages.Size = new System.Drawing.Size(240, 310);
            this.tabPages.TabIndex = 0;
            this.tabPages.SelectedIndexChanged += new System.EventHandler(this.tabPages_SelectedIndexChanged);
            // 
            // tabOptions
            // 
            this.tabOptions.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(48)))), ((int)(((byte)(41)))));
            this.tabOptions.Controls.Add(this.lblNoAutoSplit);
            this.tabOptions.Controls.Add(this.cmbAutomaticSplit);
            this.tabOptions.Controls.Add(this.lblAutomaticSplit);
            this.tabOptions.Controls.Add(this.pictAutoSplitUp);
            this.tabOptions.Controls.Add(this.pictAutoSplitDown);
            this.tabOptions.Controls.Add(this.pnlOverAutoSplit);
            this.tabOptions.Controls.Add(this.nmrAutoSplit);
            this.tabOptions.Controls.Add(this.lblOptions);
            this.tabOptions.Controls.Add(this.lblMetric);
            this.tabOptions.Controls.Add(this.pictMetricFalse);
            this.tabOptions.Controls.Add(this.pictMetricTrue);
            this.tabOptions.Controls.Add(this.chkMetric);
            this.tabOptions.Location = new System.Drawing.Point(0, 0);
            this.tabOptions.Name = "tabOptions";
            this.tabOptions.Size = new System.Drawing.Size(240, 287);
            this.tabOptions.Text = "Options";
            // 
            // lblNoAutoSplit
            // 
            this.lblNoAutoSplit.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblNoAutoSplit.Location = new System.Drawing.Point(7, 152);
            this.lblNoAutoSplit.Name = "lblNoAutoSplit";
            this.lblNoAutoSplit.Size = new System.Drawing.Size(117, 20);
            this.lblNoAutoSplit.Text = "(0: no auto-split)";
            this.lblNoAutoSplit.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cmbAutomaticSplit
            // 
            this.cmbAutomaticSplit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAutomaticSplit.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.cmbAutomaticSplit.Items.Add("minutes");
            this.cmbAutomaticSplit.Items.Add("kilometers");
            this.cmbAutomaticSplit.Items.Add("miles");
            this.cmbAutomaticSplit.Items.Add("seconds");
            this.cmbAutomaticSplit.Items.Add("meters");
            this.cmbAutomaticSplit.Items.Add("feet");
            this.cmbAutomaticSplit.Location = new System.Drawing.Point(130, 121);
            this.cmbAutomaticSplit.Name = "cmbAutomaticSplit";
            this.cmbAutomaticSplit.Size = new System.Drawing.Size(100, 25);
            this.cmbAutomaticSplit.TabIndex = 12;
            // 
            // lblAutomaticSplit
            // 
            this.lblAutomaticSplit.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblAutomaticSplit.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblAutomaticSplit.Location = new System.Drawing.Point(7, 90);
            this.lblAutomaticSplit.Name = "lblAutomaticSplit";
            this.lblAutomaticSplit.Size = new System.Drawing.Size(211, 20);
            this.lblAutomaticSplit.Text = "Automatic split after";
            // 
            // pictAutoSplitUp
            // 
            this.pictAutoSplitUp.Location = new System.Drawing.Point(88, 113);
            this.pictAutoSplitUp.Name = "pictAutoSplitUp";
            this.pictAutoSplitUp.Size = new System.Drawing.Size(36, 36);
            this.pictAutoSplitUp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictAutoSplitUp.Tag = "p10";
            this.pictAutoSplitUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictAutoSplitUp_MouseDown);
            this.pictAutoSplitUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictAutoSplitUp_MouseUp);
            // 
            // pictAutoSplitDown
            // 
            this.pictAutoSplitDown.Location = new System.Drawing.Point(7, 113);
            this.pictAutoSplitDown.Name = "pictAutoSplitDown";
            this.pictAutoSplitDown.Size = new System.Drawing.Size(36, 36);
            this.pictAutoSplitDown.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictAutoSplitDown.Tag = "p9";
            this.pictAutoSplitDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictAutoSplitDown_MouseDown);
            this.pictAutoSplitDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictAutoSplitDown_MouseUp);
            // 
            // pnlOverAutoSplit
            // 
            this.pnlOverAutoSplit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(48)))), ((int)(((byte)(41)))));
            this.pnlOverAutoSplit.Location = new System.Drawing.Point(82, 121);
            this.pnlOverAutoSplit.Name = "pnlOverAutoSplit";
            this.pnlOverAutoSplit.Size = new System.Drawing.Size(28, 22);
            // 
            // nmrAutoSplit
            // 
            this.nmrAutoSplit.Location = new System.Drawing.Point(49, 121);
            this.nmrAutoSplit.Maximum = new decimal(new int[] {
            1200,
            0,
            0,
            0});
            this.nmrAutoSplit.Name = "nmrAutoSplit";
            this.nmrAutoSplit.Size = new System.Drawing.Size(59, 22);
            this.nmrAutoSplit.TabIndex = 7;
            this.nmrAutoSplit.GotFocus += new System.EventHandler(this.nmrAutoSplit_GotFocus);
            this.nmrAutoSplit.LostFocus += new System.EventHandler(this.nmrAutoSplit_LostFocus);
            // 
            // lblOptions
            // 
            this.lblOptions.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblOptions.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblOptions.Location = new System.Drawing.Point(7, 7);
            this.lblOptions.Name = "lblOptions";
            this.lblOptions.Size = new System.Drawing.Size(213, 20);
            this.lblOptions.Text = "Stop watch options";
            // 
            // lblMetric
            // 
            this.lblMetric.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblMetric.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblMetric.Location = new System.Drawing.Point(51, 49);
            this.lblMetric.Name = "lblMetric";
            this.lblMetric.Size = new System.Drawing.Size(169, 20);
            this.lblMetric.TabIndex = 3;
            this.lblMetric.Text = "Metric units";
            this.lblMetric.Click += new System.EventHandler(this.lblMetric_Click);
            // 
            // pictMetricFalse
            // 
            this.pictMetricFalse.Location = new System.Drawing.Point(7, 40);
            this.pictMetricFalse.Name = "pictMetricFalse";
            this.pictMetricFalse.Size = new System.Drawing.Size(38, 37);
            this.pictMetricFalse.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictMetricFalse.Tag = "p7";
            this.pictMetricFalse.Visible = false;
            this.pictMetricFalse.Click += new System.EventHandler(this.pictMetricFalse_Click);
            // 
            // pictMetricTrue
            // 
            this.pictMetricTrue.Location = new System.Drawing.Point(7, 40);
            this.pictMetricTrue.Name = "pictMetricTrue";
            this.pictMetricTrue.Size = new System.Drawing.Size(38, 37);
            this.pictMetricTrue.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictMetricTrue.Tag = "p8";
            this.pictMetricTrue.Click += new System.EventHandler(this.pictMetricTrue_Click);
            // 
            // chkMetric
            // 
            this.chkMetric.Checked = true;
            this.chkMetric.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMetric.Location = new System.Drawing.Point(120, 67);
            this.chkMetric.Name = "chkMetric";
            this.chkMetric.Size = new System.Drawing.Size(100, 20);
            this.chkMetric.TabIndex = 0;
            this.chkMetric.Text = "Metric units";
            this.chkMetric.Visible = false;
            this.chkMetric.CheckedChanged += new System.EventHandler(this.chkMetric_CheckStateChanged);
            // 
            // tabAllOptions
            // 
            this.tabAllOptions.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(48)))), ((int)(((byte)(41)))));
            this.tabAllOptions.Controls.Add(this.chkVibrateOnClick);
            this.tabAllOptions.Controls.Add(this.lblVibrateOnClick);
            this.tabAllOptions.Controls.Add(this.pictVibrateOnClickFalse);
            this.tabAllOptions.Controls.Add(this.pictVibrateOnClickTrue);
            this.tabAllOptions.Controls.Add(this.lblAllOptions);
            this.tabAllOptions.Controls.Add(this.lblLaptime);
            this.tabAllOptions.Controls.Add(this.chkLaptime);
            this.tabAllOptions.Controls.Add(this.pictLaptimeTrue);
            this.tabAllOptions.Controls.Add(this.pictLaptimeFalse);
            this.tabAllOptions.Controls.Add(this.lblAlwaysOn);
            this.tabAllOptions.Controls.Add(this.pictAlwaysOnFalse);
            this.tabAllOptions.Controls.Add(this.pictAlwaysOnTrue);
            this.tabAllOptions.Controls.Add(this.chkAlwaysOn);
            this.tabAllOptions.Location = new System.Drawing.Point(0, 0);
            this.tabAllOptions.Name = "tabAllOptions";
            this.tabAllOptions.Size = new System.Drawing.Size(232, 284);
            this.tabAllOptions.Text = "All Options";
            // 
            // chkVibrateOnClick
            // 
            this.chkVibrateOnClick.Checked = true;
            this.chkVibrateOnClick.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkVibrateOnClick.Location = new System.Drawing.Point(20, 258);
            this.chkVibrateOnClick.Name = "chkVibrateOnClick";
            this.chkVibrateOnClick.Size = new System.Drawing.Size(100, 20);
            this.chkVibrateOnClick.TabIndex = 44;
            this.chkVibrateOnClick.Text = "Vibrate on click";
            this.chkVibrateOnClick.Visible = false;
            this.chkVibrateOnClick.CheckedChanged += new System.EventHandler(this.chkVibrateOnClick_CheckStateChanged);
            // 
            // lblVibrateOnClick
            // 
            this.lblVibrateOnClick.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblVibrateOnClick.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblVibrateOnClick.Location = new System.Drawing.Point(51, 164);
            this.lblVibrateOnClick.Name = "lblVibrateOnClick";
            this.lblVibrateOnClick.Size = new System.Drawing.Size(179, 20);
            this.lblVibrateOnClick.TabIndex = 43;
            this.lblVibrateOnClick.Text = "Vibrate on click";
            this.lblVibrateOnClick.Click += new System.EventHandler(this.lblVibrateOnClick_Click);
            // 
            // pictVibrateOnClickFalse
            // 
            this.pictVibrateOnClickFalse.Location = new System.Drawing.Point(7, 154);
            this.pictVibrateOnClickFalse.Name = "pictVibrateOnClickFalse";
            this.pictVibrateOnClickFalse.Size = new System.Drawing.Size(38, 37);
            this.pictVibrateOnClickFalse.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictVibrateOnClickFalse.Tag = "p7";
            this.pictVibrateOnClickFalse.Visible = false;
            this.pictVibrateOnClickFalse.Click += new System.EventHandler(this.pictVibrateOnClickFalse_Click);
            // 
            // pictVibrateOnClickTrue
            // 
            this.pictVibrateOnClickTrue.Location = new System.Drawing.Point(7, 154);
            this.pictVibrateOnClickTrue.Name = "pictVibrateOnClickTrue";
            this.pictVibrateOnClickTrue.Size = new System.Drawing.Size(38, 37);
            this.pictVibrateOnClickTrue.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictVibrateOnClickTrue.Tag = "p8";
            this.pictVibrateOnClickTrue.Click += new System.EventHandler(this.pictVibrateOnClickTrue_Click);
            // 
            // lblAllOptions
            // 
            this.lblAllOptions.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblAllOptions.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblAllOptions.Location = new System.Drawing.Point(7, 7);
            this.lblAllOptions.Name = "lblAllOptions";
            this.lblAllOptions.Size = new System.Drawing.Size(225, 20);
            this.lblAllOptions.Text = "Miscellaneous options";
            // 
            // lblLaptime
            // 
            this.lblLaptime.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblLaptime.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblLaptime.Location = new System.Drawing.Point(51, 97);
            this.lblLaptime.Name = "lblLaptime";
            this.lblLaptime.Size = new System.Drawing.Size(179, 37);
            this.lblLaptime.TabIndex = 34;
            this.lblLaptime.Text = "Display lap time as main time";
            this.lblLaptime.Click += new System.EventHandler(this.lblLaptime_Click);
            // 
            // chkLaptime
            // 
            this.chkLaptime.Location = new System.Drawing.Point(133, 243);
            this.chkLaptime.Name = "chkLaptime";
            this.chkLaptime.Size = new System.Drawing.Size(100, 20);
            this.chkLaptime.TabIndex = 35;
            this.chkLaptime.Text = "chkLaptime";
            this.chkLaptime.Visible = false;
            this.chkLaptime.CheckedChanged += new System.EventHandler(this.chkLaptime_CheckStateChanged);
            // 
            // pictLaptimeTrue
            // 
            this.pictLaptimeTrue.Location = new System.Drawing.Point(7, 97);
            this.pictLaptimeTrue.Name = "pictLaptimeTrue";
            this.pictLaptimeTrue.Size = new System.Drawing.Size(38, 37);
            this.pictLaptimeTrue.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictLaptimeTrue.Tag = "p8";
            this.pictLaptimeTrue.Visible = false;
            this.pictLaptimeTrue.Click += new System.EventHandler(this.pictLaptimeTrue_Click);
            // 
            // pictLaptimeFalse
            // 
            this.pictLaptimeFalse.Location = new System.Drawing.Point(7, 97);
            this.pictLaptimeFalse.Name = "pictLaptimeFalse";
            this.pictLaptimeFalse.Size = new System.Drawing.Size(38, 37);
            this.pictLaptimeFalse.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictLaptimeFalse.Tag = "p7";
            this.pictLaptimeFalse.Click += new System.EventHandler(this.pictLaptimeFalse_Click);
            // 
            // lblAlwaysOn
            // 
            this.lblAlwaysOn.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblAlwaysOn.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblAlwaysOn.Location = new System.Drawing.Point(51, 50);
            this.lblAlwaysOn.Name = "lblAlwaysOn";
            this.lblAlwaysOn.Size = new System.Drawing.Size(179, 20);
            this.lblAlwaysOn.TabIndex = 33;
            this.lblAlwaysOn.Text = "Backlight always on";
            this.lblAlwaysOn.Click += new System.EventHandler(this.lblAlwaysOn_Click);
            // 
            // pictAlwaysOnFalse
            // 
            this.pictAlwaysOnFalse.Location = new System.Drawing.Point(7, 40);
            this.pictAlwaysOnFalse.Name = "pictAlwaysOnFalse";
            this.pictAlwaysOnFalse.Size = new System.Drawing.Size(38, 37);
            this.pictAlwaysOnFalse.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictAlwaysOnFalse.Tag = "p7";
            this.pictAlwaysOnFalse.Click += new System.EventHandler(this.pictAlwaysOnFalse_Click);
            // 
            // pictAlwaysOnTrue
            // 
            this.pictAlwaysOnTrue.Location = new System.Drawing.Point(7, 40);
            this.pictAlwaysOnTrue.Name = "pictAlwaysOnTrue";
            this.pictAlwaysOnTrue.Size = new System.Drawing.Size(38, 37);
            this.pictAlwaysOnTrue.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictAlwaysOnTrue.Tag = "p8";
            this.pictAlwaysOnTrue.Visible = false;
            this.pictAlwaysOnTrue.Click += new System.EventHandler(this.pictAlwaysOnTrue_Click);
            // 
            // chkAlwaysOn
            // 
            this.chkAlwaysOn.Location = new System.Drawing.Point(36, 217);
            this.chkAlwaysOn.Name = "chkAlwaysOn";
            this.chkAlwaysOn.Size = new System.Drawing.Size(100, 20);
            this.chkAlwaysOn.TabIndex = 32;
            this.chkAlwaysOn.Text = "Always On";
            this.chkAlwaysOn.Visible = false;
            this.chkAlwaysOn.CheckedChanged += new System.EventHandler(this.chkAlwaysOn_CheckStateChanged);
            // 
            // tabSessions
            // 
            this.tabSessions.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(48)))), ((int)(((byte)(41)))));
            this.tabSessions.Controls.Add(this.pictGPX);
            this.tabSessions.Controls.Add(this.pictDelete);
            this.tabSessions.Controls.Add(this.lblFile);
            this.tabSessions.Controls.Add(this.pictKML);
            this.tabSessions.Controls.Add(this.pictCSV);
            this.tabSessions.Controls.Add(this.lblMonth);
            this.tabSessions.Controls.Add(this.lblYear);
            this.tabSessions.Controls.Add(this.pictFileD);
            this.tabSessions.Controls.Add(this.pictMonthD);
            this.tabSessions.Controls.Add(this.pictFileU);
            this.tabSessions.Controls.Add(this.pictMonthU);
            this.tabSessions.Controls.Add(this.pictYearU);
            this.tabSessions.Controls.Add(this.pictYearD);
            this.tabSessions.Controls.Add(this.lblSessions);
            this.tabSessions.Controls.Add(this.datSession);
            this.tabSessions.Controls.Add(this.pnlRename);
            this.tabSessions.Location = new System.Drawing.Point(0, 0);
            this.tabSessions.Name = "tabSessions";
            this.tabSessions.Size = new System.Drawing.Size(232, 284);
            this.tabSessions.Text = "Sessions";
            // 
            // pictGPX
            // 
            this.pictGPX.Location = new System.Drawing.Point(0, 222);
            this.pictGPX.Name = "pictGPX";
            this.pictGPX.Size = new System.Drawing.Size(120, 36);
            this.pictGPX.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictGPX.Tag = "p15";
            this.pictGPX.Click += new System.EventHandler(this.pictGPX_Click);
            this.pictGPX.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictGPX_MouseDown);
            this.pictGPX.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictGPX_MouseUp);
            // 
            // pictDelete
            // 
            this.pictDelete.Location = new System.Drawing.Point(120, 222);
            this.pictDelete.Name = "pictDelete";
            this.pictDelete.Size = new System.Drawing.Size(120, 36);
            this.pictDelete.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictDelete.Tag = "p16";
            this.pictDelete.Click += new System.EventHandler(this.pictDelete_Click);
            this.pictDelete.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictDelete_MouseDown);
            this.pictDelete.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictDelete_MouseUp);
            // 
            // lblFile
            // 
            this.lblFile.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.lblFile.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblFile.Location = new System.Drawing.Point(49, 124);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(142, 36);
            this.lblFile.TabIndex = 12;
            this.lblFile.Text = "Jogging\r\n17.10.2008 22:04";
            // Mono loses the text of a centred LinkLabel once it changes, so the LinkLabels whose
            // text changes are left-aligned.
            this.lblFile.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblFile.TextChanged += new System.EventHandler(this.lblFile_TextChanged);
            this.lblFile.Click += new System.EventHandler(this.lblFile_Click);
            // 
            // pictKML
            // 
            this.pictKML.Location = new System.Drawing.Point(120, 186);
            this.pictKML.Name = "pictKML";
            this.pictKML.Size = new System.Drawing.Size(120, 36);
            this.pictKML.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictKML.Tag = "p14";
            this.pictKML.Click += new System.EventHandler(this.pictKML_Click);
            this.pictKML.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictKML_MouseDown);
            this.pictKML.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictKML_MouseUp);
            // 
            // pictCSV
            // 
            this.pictCSV.Location = new System.Drawing.Point(0, 186);
            this.pictCSV.Name = "pictCSV";
            this.pictCSV.Size = new System.Drawing.Size(120, 36);
            this.pictCSV.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictCSV.Tag = "p13";
            this.pictCSV.Click += new System.EventHandler(this.pictCSV_Click);
            this.pictCSV.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictCSV_MouseDown);
            this.pictCSV.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictCSV_MouseUp);
            // 
            // lblMonth
            // 
            this.lblMonth.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblMonth.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblMonth.Location = new System.Drawing.Point(49, 92);
            this.lblMonth.Name = "lblMonth";
            this.lblMonth.Size = new System.Drawing.Size(142, 20);
            this.lblMonth.Text = "October";
            this.lblMonth.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblYear
            // 
            this.lblYear.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblYear.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblYear.Location = new System.Drawing.Point(49, 50);
            this.lblYear.Name = "lblYear";
            this.lblYear.Size = new System.Drawing.Size(142, 20);
            this.lblYear.Text = "2008";
            this.lblYear.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pictFileD
            // 
            this.pictFileD.Location = new System.Drawing.Point(7, 124);
            this.pictFileD.Name = "pictFileD";
            this.pictFileD.Size = new System.Drawing.Size(36, 36);
            this.pictFileD.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictFileD.Tag = "p11";
            this.pictFileD.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictFileD_MouseDown);
            this.pictFileD.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictFileD_MouseUp);
            // 
            // pictMonthD
            // 
            this.pictMonthD.Location = new System.Drawing.Point(7, 82);
            this.pictMonthD.Name = "pictMonthD";
            this.pictMonthD.Size = new System.Drawing.Size(36, 36);
            this.pictMonthD.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictMonthD.Tag = "p11";
            this.pictMonthD.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictMonthD_MouseDown);
            this.pictMonthD.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictMonthD_MouseUp);
            // 
            // pictFileU
            // 
            this.pictFileU.Location = new System.Drawing.Point(197, 124);
            this.pictFileU.Name = "pictFileU";
            this.pictFileU.Size = new System.Drawing.Size(36, 36);
            this.pictFileU.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictFileU.Tag = "p12";
            this.pictFileU.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictFileU_MouseDown);
            this.pictFileU.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictFileU_MouseUp);
            // 
            // pictMonthU
            // 
            this.pictMonthU.Location = new System.Drawing.Point(197, 82);
            this.pictMonthU.Name = "pictMonthU";
            this.pictMonthU.Size = new System.Drawing.Size(36, 36);
            this.pictMonthU.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictMonthU.Tag = "p12";
            this.pictMonthU.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictMonthU_MouseDown);
            this.pictMonthU.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictMonthU_MouseUp);
            // 
            // pictYearU
            // 
            this.pictYearU.Location = new System.Drawing.Point(197, 40);
            this.pictYearU.Name = "pictYearU";
            this.pictYearU.Size = new System.Drawing.Size(36, 36);
            this.pictYearU.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictYearU.Tag = "p12";
            this.pictYearU.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictYearU_MouseDown);
            this.pictYearU.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictYearU_MouseUp);
            // 
            // pictYearD
            // 
            this.pictYearD.Location = new System.Drawing.Point(7, 40);
            this.pictYearD.Name = "pictYearD";
            this.pictYearD.Size = new System.Drawing.Size(36, 36);
            this.pictYearD.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictYearD.Tag = "p11";
            this.pictYearD.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictYearD_MouseDown);
            this.pictYearD.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictYearD_MouseUp);
            // 
            // lblSessions
            // 
            this.lblSessions.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblSessions.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblSessions.Location = new System.Drawing.Point(7, 7);
            this.lblSessions.Name = "lblSessions";
            this.lblSessions.Size = new System.Drawing.Size(226, 20);
            this.lblSessions.Text = "Saved sessions";
            // 
            // datSession
            // 
            this.datSession.Location = new System.Drawing.Point(134, 239);
            this.datSession.Name = "datSession";
            this.datSession.Size = new System.Drawing.Size(88, 22);
            this.datSession.TabIndex = 0;
            this.datSession.Visible = false;
            this.datSession.ValueChanged += new System.EventHandler(this.datSession_ValueChanged);
            // 
            // pnlRename
            // 
            this.pnlRename.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(48)))), ((int)(((byte)(41)))));
            this.pnlRename.Controls.Add(this.btnRenameCancel);
            this.pnlRename.Controls.Add(this.btnRename);
            this.pnlRename.Controls.Add(this.txtRename);
            this.pnlRename.Controls.Add(this.lblRename);
            this.pnlRename.Location = new System.Drawing.Point(0, 7);
            this.pnlRename.Name = "pnlRename";
            this.pnlRename.Size = new System.Drawing.Size(240, 271);
            this.pnlRename.Visible = false;
            // 
            // btnRenameCancel
            // 
            this.btnRenameCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(48)))), ((int)(((byte)(41)))));
            this.btnRenameCancel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.btnRenameCancel.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.btnRenameCancel.Location = new System.Drawing.Point(7, 86);
            this.btnRenameCancel.Name = "btnRenameCancel";
            this.btnRenameCancel.Size = new System.Drawing.Size(61, 37);
            this.btnRenameCancel.TabIndex = 2;
            this.btnRenameCancel.Text = "Cancel";
            this.btnRenameCancel.Click += new System.EventHandler(this.btnRenameCancel_Click);
            // 
            // btnRename
            // 
            this.btnRename.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(48)))), ((int)(((byte)(41)))));
            this.btnRename.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.btnRename.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.btnRename.Location = new System.Drawing.Point(172, 86);
            this.btnRename.Name = "btnRename";
            this.btnRename.Size = new System.Drawing.Size(61, 37);
            this.btnRename.TabIndex = 2;
            this.btnRename.Text = "OK";
            this.btnRename.Click += new System.EventHandler(this.btnRename_Click);
            // 
            // txtRename
            // 
            this.txtRename.Location = new System.Drawing.Point(20, 50);
            this.txtRename.Name = "txtRename";
            this.txtRename.Size = new System.Drawing.Size(213, 21);
            this.txtRename.TabIndex = 1;
            this.txtRename.GotFocus += new System.EventHandler(this.txtRename_GotFocus);
            // 
            // lblRename
            // 
            this.lblRename.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblRename.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblRename.Location = new System.Drawing.Point(7, 0);
            this.lblRename.Name = "lblRename";
            this.lblRename.Size = new System.Drawing.Size(215, 20);
            this.lblRename.Text = "Rename:";
            // 
            // tabCountdown
            // 
            this.tabCountdown.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(48)))), ((int)(((byte)(41)))));
            this.tabCountdown.Controls.Add(this.lblAlternative);
            this.tabCountdown.Controls.Add(this.pictAlternativeTrue);
            this.tabCountdown.Controls.Add(this.pictAlternativeFalse);
            this.tabCountdown.Controls.Add(this.chkAlternative);
            this.tabCountdown.Controls.Add(this.lblCSound);
            this.tabCountdown.Controls.Add(this.lblSoundfile);
            this.tabCountdown.Controls.Add(this.lnkVibrate);
            this.tabCountdown.Controls.Add(this.chkVibrate);
            this.tabCountdown.Controls.Add(this.pictVibrateFalse);
            this.tabCountdown.Controls.Add(this.pictVibrateTrue);
            this.tabCountdown.Controls.Add(this.lblCountdown);
            this.tabCountdown.Location = new System.Drawing.Point(0, 0);
            this.tabCountdown.Name = "tabCountdown";
            this.tabCountdown.Size = new System.Drawing.Size(232, 284);
            this.tabCountdown.Text = "Countdown";
            // 
            // lblAlternative
            // 
            this.lblAlternative.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblAlternative.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblAlternative.Location = new System.Drawing.Point(51, 240);
            this.lblAlternative.Name = "lblAlternative";
            this.lblAlternative.Size = new System.Drawing.Size(182, 37);
            this.lblAlternative.TabIndex = 12;
            this.lblAlternative.Text = "Alternative playback mode";
            this.lblAlternative.Click += new System.EventHandler(this.lblAlternative_Click);
            // 
            // pictAlternativeTrue
            // 
            this.pictAlternativeTrue.Location = new System.Drawing.Point(7, 240);
            this.pictAlternativeTrue.Name = "pictAlternativeTrue";
            this.pictAlternativeTrue.Size = new System.Drawing.Size(38, 37);
            this.pictAlternativeTrue.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictAlternativeTrue.Tag = "p8";
            this.pictAlternativeTrue.Visible = false;
            this.pictAlternativeTrue.Click += new System.EventHandler(this.pictAlternativeTrue_Click);
            // 
            // pictAlternativeFalse
            // 
            this.pictAlternativeFalse.Location = new System.Drawing.Point(7, 240);
            this.pictAlternativeFalse.Name = "pictAlternativeFalse";
            this.pictAlternativeFalse.Size = new System.Drawing.Size(38, 37);
            this.pictAlternativeFalse.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictAlternativeFalse.Tag = "p7";
            this.pictAlternativeFalse.Click += new System.EventHandler(this.pictAlternativeFalse_Click);
            // 
            // chkAlternative
            // 
            this.chkAlternative.Location = new System.Drawing.Point(36, 264);
            this.chkAlternative.Name = "chkAlternative";
            this.chkAlternative.Size = new System.Drawing.Size(100, 20);
            this.chkAlternative.TabIndex = 13;
            this.chkAlternative.Text = "Alternative Playback";
            this.chkAlternative.Visible = false;
            this.chkAlternative.CheckedChanged += new System.EventHandler(this.chkAlternative_CheckStateChanged);
            // 
            // lblCSound
            // 
            this.lblCSound.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblCSound.Location = new System.Drawing.Point(20, 117);
            this.lblCSound.Name = "lblCSound";
            this.lblCSound.Size = new System.Drawing.Size(203, 120);
            this.lblCSound.TabIndex = 9;
            this.lblCSound.Text = "\\Windows\\Alarm4.wma";
            this.lblCSound.Click += new System.EventHandler(this.lblCSound_Click);
            // 
            // lblSoundfile
            // 
            this.lblSoundfile.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblSoundfile.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblSoundfile.Location = new System.Drawing.Point(7, 97);
            this.lblSoundfile.Name = "lblSoundfile";
            this.lblSoundfile.Size = new System.Drawing.Size(216, 20);
            this.lblSoundfile.Text = "Sound file:";
            // 
            // lnkVibrate
            // 
            this.lnkVibrate.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lnkVibrate.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lnkVibrate.Location = new System.Drawing.Point(51, 50);
            this.lnkVibrate.Name = "lnkVibrate";
            this.lnkVibrate.Size = new System.Drawing.Size(172, 21);
            this.lnkVibrate.TabIndex = 4;
            this.lnkVibrate.Text = "Vibrate";
            this.lnkVibrate.Click += new System.EventHandler(this.lnkVibrate_Click);
            // 
            // chkVibrate
            // 
            this.chkVibrate.Checked = true;
            this.chkVibrate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkVibrate.Location = new System.Drawing.Point(104, 244);
            this.chkVibrate.Name = "chkVibrate";
            this.chkVibrate.Size = new System.Drawing.Size(100, 20);
            this.chkVibrate.TabIndex = 3;
            this.chkVibrate.Text = "Vibrate";
            this.chkVibrate.Visible = false;
            this.chkVibrate.CheckedChanged += new System.EventHandler(this.chkVibrate_CheckStateChanged);
            // 
            // pictVibrateFalse
            // 
            this.pictVibrateFalse.Location = new System.Drawing.Point(7, 40);
            this.pictVibrateFalse.Name = "pictVibrateFalse";
            this.pictVibrateFalse.Size = new System.Drawing.Size(38, 37);
            this.pictVibrateFalse.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictVibrateFalse.Tag = "p7";
            this.pictVibrateFalse.Visible = false;
            this.pictVibrateFalse.Click += new System.EventHandler(this.pictVibrateFalse_Click);
            // 
            // pictVibrateTrue
            // 
            this.pictVibrateTrue.Location = new System.Drawing.Point(7, 40);
            this.pictVibrateTrue.Name = "pictVibrateTrue";
            this.pictVibrateTrue.Size = new System.Drawing.Size(38, 37);
            this.pictVibrateTrue.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictVibrateTrue.Tag = "p8";
            this.pictVibrateTrue.Click += new System.EventHandler(this.pictVibrateTrue_Click);
            // 
            // lblCountdown
            // 
            this.lblCountdown.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblCountdown.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblCountdown.Location = new System.Drawing.Point(7, 7);
            this.lblCountdown.Name = "lblCountdown";
            this.lblCountdown.Size = new System.Drawing.Size(226, 20);
            this.lblCountdown.Text = "Countdown options";
            // 
            // tabGPS
            // 
            this.tabGPS.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(48)))), ((int)(((byte)(41)))));
            this.tabGPS.Controls.Add(this.pnlNMEA);
            this.tabGPS.Controls.Add(this.lblGPSAccess);
            this.tabGPS.Controls.Add(this.pictGPSRight);
            this.tabGPS.Controls.Add(this.pictGPSLeft);
            this.tabGPS.Controls.Add(this.chkGPS);
            this.tabGPS.Controls.Add(this.lblGPS);
            this.tabGPS.Controls.Add(this.lblGPSOptions);
            this.tabGPS.Controls.Add(this.pictGPSFalse);
            this.tabGPS.Controls.Add(this.pictGPSTrue);
            this.tabGPS.Controls.Add(this.pnlBluetooth);
            this.tabGPS.Location = new System.Drawing.Point(0, 0);
            this.tabGPS.Name = "tabGPS";
            this.tabGPS.Size = new System.Drawing.Size(232, 284);
            this.tabGPS.Text = "GPS";
            // 
            // pnlNMEA
            // 
            this.pnlNMEA.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(48)))), ((int)(((byte)(41)))));
            this.pnlNMEA.Controls.Add(this.lblCOMPort);
            this.pnlNMEA.Controls.Add(this.lblBaudRate);
            this.pnlNMEA.Controls.Add(this.cmbCOMPort);
            this.pnlNMEA.Controls.Add(this.cmbBaudrate);
            this.pnlNMEA.Location = new System.Drawing.Point(0, 160);
            this.pnlNMEA.Name = "pnlNMEA";
            this.pnlNMEA.Size = new System.Drawing.Size(240, 76);
            this.pnlNMEA.Visible = false;
            // 
            // lblCOMPort
            // 
            this.lblCOMPort.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblCOMPort.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblCOMPort.Location = new System.Drawing.Point(7, 7);
            this.lblCOMPort.Name = "lblCOMPort";
            this.lblCOMPort.Size = new System.Drawing.Size(100, 20);
            this.lblCOMPort.Text = "COM-Port:";
            // 
            // lblBaudRate
            // 
            this.lblBaudRate.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblBaudRate.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblBaudRate.Location = new System.Drawing.Point(7, 50);
            this.lblBaudRate.Name = "lblBaudRate";
            this.lblBaudRate.Size = new System.Drawing.Size(100, 20);
            this.lblBaudRate.Text = "Baudrate:";
            // 
            // cmbCOMPort
            // 
            this.cmbCOMPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCOMPort.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.cmbCOMPort.Items.Add("COM0:");
            this.cmbCOMPort.Items.Add("COM1:");
            this.cmbCOMPort.Items.Add("COM2:");
            this.cmbCOMPort.Items.Add("COM3:");
            this.cmbCOMPort.Items.Add("COM4:");
            this.cmbCOMPort.Items.Add("COM5:");
            this.cmbCOMPort.Items.Add("COM6:");
            this.cmbCOMPort.Items.Add("COM7:");
            this.cmbCOMPort.Items.Add("COM8:");
            this.cmbCOMPort.Items.Add("COM9:");
            this.cmbCOMPort.Items.Add("COM10:");
            this.cmbCOMPort.Items.Add("COM11:");
            this.cmbCOMPort.Items.Add("COM12:");
            this.cmbCOMPort.Items.Add("COM13:");
            this.cmbCOMPort.Items.Add("COM14:");
            this.cmbCOMPort.Items.Add("COM15:");
            this.cmbCOMPort.Items.Add("COM16:");
            this.cmbCOMPort.Items.Add("COM17:");
            this.cmbCOMPort.Items.Add("COM18:");
            this.cmbCOMPort.Items.Add("COM19:");
            this.cmbCOMPort.Items.Add("COM20:");
            this.cmbCOMPort.Location = new System.Drawing.Point(113, 5);
            this.cmbCOMPort.Name = "cmbCOMPort";
            this.cmbCOMPort.Size = new System.Drawing.Size(105, 25);
            this.cmbCOMPort.TabIndex = 5;
            // 
            // cmbBaudrate
            // 
            this.cmbBaudrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBaudrate.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.cmbBaudrate.Items.Add("1200");
            this.cmbBaudrate.Items.Add("2400");
            this.cmbBaudrate.Items.Add("4800");
            this.cmbBaudrate.Items.Add("9600");
            this.cmbBaudrate.Items.Add("19200");
            this.cmbBaudrate.Items.Add("38400");
            this.cmbBaudrate.Items.Add("57600");
            this.cmbBaudrate.Items.Add("115200");
            this.cmbBaudrate.Location = new System.Drawing.Point(113, 47);
            this.cmbBaudrate.Name = "cmbBaudrate";
            this.cmbBaudrate.Size = new System.Drawing.Size(105, 25);
            this.cmbBaudrate.TabIndex = 5;
            // 
            // lblGPSAccess
            // 
            this.lblGPSAccess.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblGPSAccess.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblGPSAccess.Location = new System.Drawing.Point(49, 107);
            this.lblGPSAccess.Name = "lblGPSAccess";
            this.lblGPSAccess.Size = new System.Drawing.Size(142, 20);
            this.lblGPSAccess.Text = "Windows managed";
            this.lblGPSAccess.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblGPSAccess.TextChanged += new System.EventHandler(this.lblGPSAccess_TextChanged);
            // 
            // pictGPSRight
            // 
            this.pictGPSRight.Location = new System.Drawing.Point(197, 97);
            this.pictGPSRight.Name = "pictGPSRight";
            this.pictGPSRight.Size = new System.Drawing.Size(36, 36);
            this.pictGPSRight.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictGPSRight.Tag = "p12";
            this.pictGPSRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictGPSRight_MouseDown);
            this.pictGPSRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictGPSRight_MouseUp);
            // 
            // pictGPSLeft
            // 
            this.pictGPSLeft.Location = new System.Drawing.Point(7, 97);
            this.pictGPSLeft.Name = "pictGPSLeft";
            this.pictGPSLeft.Size = new System.Drawing.Size(36, 36);
            this.pictGPSLeft.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictGPSLeft.Tag = "p11";
            this.pictGPSLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictGPSLeft_MouseDown);
            this.pictGPSLeft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictGPSLeft_MouseUp);
            // 
            // chkGPS
            // 
            this.chkGPS.Location = new System.Drawing.Point(133, 7);
            this.chkGPS.Name = "chkGPS";
            this.chkGPS.Size = new System.Drawing.Size(100, 20);
            this.chkGPS.TabIndex = 8;
            this.chkGPS.Text = "Activate GPS";
            this.chkGPS.Visible = false;
            this.chkGPS.CheckedChanged += new System.EventHandler(this.chkGPS_CheckStateChanged);
            // 
            // lblGPS
            // 
            this.lblGPS.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblGPS.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblGPS.Location = new System.Drawing.Point(51, 48);
            this.lblGPS.Name = "lblGPS";
            this.lblGPS.Size = new System.Drawing.Size(167, 20);
            this.lblGPS.TabIndex = 3;
            this.lblGPS.Text = "Activate GPS";
            this.lblGPS.Click += new System.EventHandler(this.lblGPS_Click);
            // 
            // lblGPSOptions
            // 
            this.lblGPSOptions.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblGPSOptions.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblGPSOptions.Location = new System.Drawing.Point(7, 7);
            this.lblGPSOptions.Name = "lblGPSOptions";
            this.lblGPSOptions.Size = new System.Drawing.Size(211, 20);
            this.lblGPSOptions.Text = "GPS Options";
            // 
            // pictGPSFalse
            // 
            this.pictGPSFalse.Location = new System.Drawing.Point(7, 40);
            this.pictGPSFalse.Name = "pictGPSFalse";
            this.pictGPSFalse.Size = new System.Drawing.Size(38, 37);
            this.pictGPSFalse.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictGPSFalse.Tag = "p7";
            this.pictGPSFalse.Click += new System.EventHandler(this.pictGPSFalse_Click);
            // 
            // pictGPSTrue
            // 
            this.pictGPSTrue.Location = new System.Drawing.Point(7, 40);
            this.pictGPSTrue.Name = "pictGPSTrue";
            this.pictGPSTrue.Size = new System.Drawing.Size(38, 37);
            this.pictGPSTrue.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictGPSTrue.Tag = "p8";
            this.pictGPSTrue.Visible = false;
            this.pictGPSTrue.Click += new System.EventHandler(this.pictGPSTrue_Click);
            // 
            // pnlBluetooth
            // 
            this.pnlBluetooth.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(48)))), ((int)(((byte)(41)))));
            this.pnlBluetooth.Controls.Add(this.btnBluetooth);
            this.pnlBluetooth.Controls.Add(this.lblBluetooth);
            this.pnlBluetooth.Controls.Add(this.cmbBluetooth);
            this.pnlBluetooth.Location = new System.Drawing.Point(0, 160);
            this.pnlBluetooth.Name = "pnlBluetooth";
            this.pnlBluetooth.Size = new System.Drawing.Size(240, 106);
            this.pnlBluetooth.Visible = false;
            // 
            // btnBluetooth
            // 
            this.btnBluetooth.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(48)))), ((int)(((byte)(41)))));
            this.btnBluetooth.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.btnBluetooth.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.btnBluetooth.Location = new System.Drawing.Point(35, 67);
            this.btnBluetooth.Name = "btnBluetooth";
            this.btnBluetooth.Size = new System.Drawing.Size(169, 30);
            this.btnBluetooth.TabIndex = 2;
            this.btnBluetooth.Text = "Refresh list";
            this.btnBluetooth.Click += new System.EventHandler(this.btnBluetooth_Click);
            // 
            // lblBluetooth
            // 
            this.lblBluetooth.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblBluetooth.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblBluetooth.Location = new System.Drawing.Point(7, 5);
            this.lblBluetooth.Name = "lblBluetooth";
            this.lblBluetooth.Size = new System.Drawing.Size(230, 20);
            this.lblBluetooth.Text = "Select a device:";
            // 
            // cmbBluetooth
            // 
            this.cmbBluetooth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBluetooth.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.cmbBluetooth.Location = new System.Drawing.Point(7, 36);
            this.cmbBluetooth.Name = "cmbBluetooth";
            this.cmbBluetooth.Size = new System.Drawing.Size(226, 25);
            this.cmbBluetooth.TabIndex = 0;
            // 
            // tabHButtons
            // 
            this.tabHButtons.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(48)))), ((int)(((byte)(41)))));
            this.tabHButtons.Controls.Add(this.lblButtonSplit);
            this.tabHButtons.Controls.Add(this.lblButtonStartStop);
            this.tabHButtons.Controls.Add(this.lblButtonBacklight);
            this.tabHButtons.Controls.Add(this.pictBacklightOffAfterKeyPressTrue);
            this.tabHButtons.Controls.Add(this.pictBacklightOffAfterKeyPressFalse);
            this.tabHButtons.Controls.Add(this.lblBacklightOffAfterKeyPress);
            this.tabHButtons.Controls.Add(this.chkBacklightOffAfterKeyPress);
            this.tabHButtons.Controls.Add(this.lblStartStop);
            this.tabHButtons.Controls.Add(this.lblSplit);
            this.tabHButtons.Controls.Add(this.lblBacklightOnOff);
            this.tabHButtons.Controls.Add(this.lblHButtons);
            this.tabHButtons.Location = new System.Drawing.Point(0, 0);
            this.tabHButtons.Name = "tabHButtons";
            this.tabHButtons.Size = new System.Drawing.Size(232, 284);
            this.tabHButtons.Text = "Hardware buttons";
            // 
            // lblButtonSplit
            // 
            this.lblButtonSplit.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.lblButtonSplit.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblButtonSplit.Location = new System.Drawing.Point(10, 190);
            this.lblButtonSplit.Name = "lblButtonSplit";
            this.lblButtonSplit.Size = new System.Drawing.Size(220, 20);
            this.lblButtonSplit.TabIndex = 6;
            this.lblButtonSplit.Text = "<tap here to assign to a button>";
            this.lblButtonSplit.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblButtonSplit.Click += new System.EventHandler(this.lblButtonSplit_Click);
            // 
            // lblButtonStartStop
            // 
            this.lblButtonStartStop.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.lblButtonStartStop.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblButtonStartStop.Location = new System.Drawing.Point(10, 130);
            this.lblButtonStartStop.Name = "lblButtonStartStop";
            this.lblButtonStartStop.Size = new System.Drawing.Size(220, 20);
            this.lblButtonStartStop.TabIndex = 6;
            this.lblButtonStartStop.Text = "<tap here to assign to a button>";
            this.lblButtonStartStop.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblButtonStartStop.Click += new System.EventHandler(this.lblButtonStartStop_Click);
            // 
            // lblButtonBacklight
            // 
            this.lblButtonBacklight.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.lblButtonBacklight.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblButtonBacklight.Location = new System.Drawing.Point(10, 70);
            this.lblButtonBacklight.Name = "lblButtonBacklight";
            this.lblButtonBacklight.Size = new System.Drawing.Size(220, 20);
            this.lblButtonBacklight.TabIndex = 6;
            this.lblButtonBacklight.Text = "<tap here to assign to a button>";
            this.lblButtonBacklight.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblButtonBacklight.Click += new System.EventHandler(this.lblButtonBacklight_Click);
            // 
            // pictBacklightOffAfterKeyPressTrue
            // 
            this.pictBacklightOffAfterKeyPressTrue.Location = new System.Drawing.Point(7, 240);
            this.pictBacklightOffAfterKeyPressTrue.Name = "pictBacklightOffAfterKeyPressTrue";
            this.pictBacklightOffAfterKeyPressTrue.Size = new System.Drawing.Size(36, 36);
            this.pictBacklightOffAfterKeyPressTrue.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictBacklightOffAfterKeyPressTrue.Click += new System.EventHandler(this.pictBacklightOffAfterKeyPressTrue_Click);
            // 
            // pictBacklightOffAfterKeyPressFalse
            // 
            this.pictBacklightOffAfterKeyPressFalse.Location = new System.Drawing.Point(7, 240);
            this.pictBacklightOffAfterKeyPressFalse.Name = "pictBacklightOffAfterKeyPressFalse";
            this.pictBacklightOffAfterKeyPressFalse.Size = new System.Drawing.Size(36, 36);
            this.pictBacklightOffAfterKeyPressFalse.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictBacklightOffAfterKeyPressFalse.Visible = false;
            this.pictBacklightOffAfterKeyPressFalse.Click += new System.EventHandler(this.pictBacklightOffAfterKeyPressFalse_Click);
            // 
            // lblBacklightOffAfterKeyPress
            // 
            this.lblBacklightOffAfterKeyPress.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblBacklightOffAfterKeyPress.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblBacklightOffAfterKeyPress.Location = new System.Drawing.Point(52, 240);
            this.lblBacklightOffAfterKeyPress.Name = "lblBacklightOffAfterKeyPress";
            this.lblBacklightOffAfterKeyPress.Size = new System.Drawing.Size(181, 38);
            this.lblBacklightOffAfterKeyPress.TabIndex = 3;
            this.lblBacklightOffAfterKeyPress.Text = "Turn backlight off after start && split";
            this.lblBacklightOffAfterKeyPress.Click += new System.EventHandler(this.lblBacklightOffAfterKeyPress_Click);
            // 
            // chkBacklightOffAfterKeyPress
            // 
            this.chkBacklightOffAfterKeyPress.Checked = true;
            this.chkBacklightOffAfterKeyPress.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBacklightOffAfterKeyPress.Location = new System.Drawing.Point(7, 264);
            this.chkBacklightOffAfterKeyPress.Name = "chkBacklightOffAfterKeyPress";
            this.chkBacklightOffAfterKeyPress.Size = new System.Drawing.Size(223, 20);
            this.chkBacklightOffAfterKeyPress.TabIndex = 2;
            this.chkBacklightOffAfterKeyPress.Text = "Turn backlight off after button press";
            this.chkBacklightOffAfterKeyPress.Visible = false;
            this.chkBacklightOffAfterKeyPress.CheckedChanged += new System.EventHandler(this.chkBacklightOffAfterKeyPress_CheckStateChanged);
            // 
            // lblStartStop
            // 
            this.lblStartStop.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblStartStop.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblStartStop.Location = new System.Drawing.Point(10, 104);
            this.lblStartStop.Name = "lblStartStop";
            this.lblStartStop.Size = new System.Drawing.Size(230, 26);
            this.lblStartStop.TabIndex = 1;
            this.lblStartStop.Text = "Start / Stop:";
            this.lblStartStop.Click += new System.EventHandler(this.lblStartStop_Click);
            // 
            // lblSplit
            // 
            this.lblSplit.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblSplit.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblSplit.Location = new System.Drawing.Point(10, 164);
            this.lblSplit.Name = "lblSplit";
            this.lblSplit.Size = new System.Drawing.Size(230, 26);
            this.lblSplit.TabIndex = 1;
            this.lblSplit.Text = "Split:";
            this.lblSplit.Click += new System.EventHandler(this.lblSplit_Click);
            // 
            // lblBacklightOnOff
            // 
            this.lblBacklightOnOff.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblBacklightOnOff.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblBacklightOnOff.Location = new System.Drawing.Point(10, 44);
            this.lblBacklightOnOff.Name = "lblBacklightOnOff";
            this.lblBacklightOnOff.Size = new System.Drawing.Size(230, 26);
            this.lblBacklightOnOff.TabIndex = 1;
            this.lblBacklightOnOff.Text = "Turn backlight off / on:";
            this.lblBacklightOnOff.Click += new System.EventHandler(this.lblBacklightOnOff_Click);
            // 
            // lblHButtons
            // 
            this.lblHButtons.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblHButtons.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblHButtons.Location = new System.Drawing.Point(7, 7);
            this.lblHButtons.Name = "lblHButtons";
            this.lblHButtons.Size = new System.Drawing.Size(226, 20);
            this.lblHButtons.Text = "Hardware buttons";
            // 
            // tabSkins
            // 
            this.tabSkins.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(48)))), ((int)(((byte)(41)))));
            this.tabSkins.Controls.Add(this.lblPreview);
            this.tabSkins.Controls.Add(this.lblTitle);
            this.tabSkins.Controls.Add(this.pictSkinRight);
            this.tabSkins.Controls.Add(this.pictSkinLeft);
            this.tabSkins.Controls.Add(this.pnlImages);
            this.tabSkins.Controls.Add(this.lblUrlSkins);
            this.tabSkins.Controls.Add(this.lblSkin);
            this.tabSkins.Location = new System.Drawing.Point(0, 0);
            this.tabSkins.Name = "tabSkins";
            this.tabSkins.Size = new System.Drawing.Size(232, 284);
            this.tabSkins.Text = "Skins";
            // 
            // lblPreview
            // 
            this.lblPreview.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblPreview.Location = new System.Drawing.Point(20, 162);
            this.lblPreview.Name = "lblPreview";
            this.lblPreview.Size = new System.Drawing.Size(200, 72);
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblTitle.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblTitle.Location = new System.Drawing.Point(20, 142);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(200, 20);
            this.lblTitle.Text = "default";
            // 
            // pictSkinRight
            // 
            this.pictSkinRight.Location = new System.Drawing.Point(200, 33);
            this.pictSkinRight.Name = "pictSkinRight";
            this.pictSkinRight.Size = new System.Drawing.Size(40, 106);
            this.pictSkinRight.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictSkinRight.Tag = "p28";
            this.pictSkinRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictSkinRight_MouseDown);
            this.pictSkinRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictSkinRight_MouseUp);
            // 
            // pictSkinLeft
            // 
            this.pictSkinLeft.Location = new System.Drawing.Point(0, 33);
            this.pictSkinLeft.Name = "pictSkinLeft";
            this.pictSkinLeft.Size = new System.Drawing.Size(40, 106);
            this.pictSkinLeft.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictSkinLeft.Tag = "p27";
            this.pictSkinLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictSkinLeft_MouseDown);
            this.pictSkinLeft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictSkinLeft_MouseUp);
            // 
            // pnlImages
            // 
            this.pnlImages.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(48)))), ((int)(((byte)(41)))));
            this.pnlImages.Location = new System.Drawing.Point(42, 33);
            this.pnlImages.Name = "pnlImages";
            this.pnlImages.Size = new System.Drawing.Size(156, 106);
            // 
            // lblUrlSkins
            // 
            this.lblUrlSkins.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblUrlSkins.Location = new System.Drawing.Point(0, 236);
            this.lblUrlSkins.Name = "lblUrlSkins";
            this.lblUrlSkins.Size = new System.Drawing.Size(240, 20);
            this.lblUrlSkins.TabIndex = 15;
            this.lblUrlSkins.Text = "http://www.syvarel.example/?s=gwatch/skins";
            this.lblUrlSkins.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblUrlSkins.Click += new System.EventHandler(this.lblUrlSkins_Click);
            // 
            // lblSkin
            // 
            this.lblSkin.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblSkin.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblSkin.Location = new System.Drawing.Point(7, 7);
            this.lblSkin.Name = "lblSkin";
            this.lblSkin.Size = new System.Drawing.Size(197, 20);
            this.lblSkin.Tag = "40";
            this.lblSkin.Text = "Choose skin:";
            // 
            // tabAbout
            // 
            this.tabAbout.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(48)))), ((int)(((byte)(41)))));
            this.tabAbout.Controls.Add(this.lblUrl);
            this.tabAbout.Controls.Add(this.lblAboutTitle);
            this.tabAbout.Controls.Add(this.lblAbout);
            this.tabAbout.Location = new System.Drawing.Point(0, 0);
            this.tabAbout.Name = "tabAbout";
            this.tabAbout.Size = new System.Drawing.Size(240, 287);
            this.tabAbout.Text = "tabPage1";
            // 
            // lblUrl
            // 
            this.lblUrl.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            this.lblUrl.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblUrl.Location = new System.Drawing.Point(7, 249);
            this.lblUrl.Name = "lblUrl";
            this.lblUrl.Size = new System.Drawing.Size(223, 20);
            this.lblUrl.TabIndex = 2;
            this.lblUrl.Text = "http://www.syvarel.example";
            this.lblUrl.Click += new System.EventHandler(this.lblUrl_Click);
            // 
            // lblAboutTitle
            // 
            this.lblAboutTitle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblAboutTitle.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblAboutTitle.Location = new System.Drawing.Point(7, 7);
            this.lblAboutTitle.Name = "lblAboutTitle";
            this.lblAboutTitle.Size = new System.Drawing.Size(223, 20);
            this.lblAboutTitle.Text = "G-Watch 0.5.1";
            // 
            // lblAbout
            // 
            this.lblAbout.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblAbout.Location = new System.Drawing.Point(7, 53);
            this.lblAbout.Name = "lblAbout";
            this.lblAbout.Size = new System.Drawing.Size(223, 151);
            this.lblAbout.Text = "Thank you for using G-Watch.\r\n\r\nThis version is in a very early stage and theref" +
                "ore bugs may occur. Please support the development of G-Watch by submitting bug " +
                "reports, new ideas or donating:";
            // 
            // pnlButtons
            // 
            this.pnlButtons.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(48)))), ((int)(((byte)(41)))));
            this.pnlButtons.Controls.Add(this.pictOK);
            this.pnlButtons.Controls.Add(this.pictCancel);
            this.pnlButtons.Controls.Add(this.pictRight);
            this.pnlButtons.Controls.Add(this.pictLeft);
            this.pnlButtons.Location = new System.Drawing.Point(0, 284);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(240, 36);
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
            // pictRight
            // 
            this.pictRight.Location = new System.Drawing.Point(204, 0);
            this.pictRight.Name = "pictRight";
            this.pictRight.Size = new System.Drawing.Size(36, 36);
            this.pictRight.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictRight.Tag = "p3";
            this.pictRight.Click += new System.EventHandler(this.pictRight_Click);
            this.pictRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictRight_MouseDown);
            this.pictRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictRight_MouseUp);
            // 
            // pictLeft
            // 
            this.pictLeft.Location = new System.Drawing.Point(0, 0);
            this.pictLeft.Name = "pictLeft";
            this.pictLeft.Size = new System.Drawing.Size(36, 36);
            this.pictLeft.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictLeft.Tag = "p6";
            this.pictLeft.Click += new System.EventHandler(this.pictLeft_Click);
            this.pictLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictLeft_MouseDown);
            this.pictLeft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictLeft_MouseUp);
            // 
            // tmrUpDown
            // 
            this.tmrUpDown.Interval = 800;
            this.tmrUpDown.Tick += new System.EventHandler(this.tmrUpDown_Tick);
            // 
            // SIP2
            // 
            this.SIP2.EnabledChanged += new System.EventHandler(this.SIP2_EnabledChanged);
            // 
            // tmrResize
            // 
            this.tmrResize.Enabled = true;
            this.tmrResize.Interval = 20;
            this.tmrResize.Tick += new System.EventHandler(this.tmrResize_Tick);
            // 
            // frmOptions
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(48)))), ((int)(((byte)(41)))));
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.tabPages);
            this.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "frmOptions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "G-Watch: Options";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.GotFocus += new System.EventHandler(this.frmOptions_GotFocus);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmOptions_Closing);
            this.tabPages.ResumeLayout(false);
            this.tabOptions.ResumeLayout(false);
            this.tabAllOptions.ResumeLayout(false);
            this.tabSessions.ResumeLayout(false);
            this.pnlRename.ResumeLayout(false);
            this.tabCountdown.ResumeLayout(false);
            this.tabGPS.ResumeLayout(false);
            this.pnlNMEA.ResumeLayout(false);
            this.pnlBluetooth.ResumeLayout(false);
            this.tabHButtons.ResumeLayout(false);
            this.tabSkins.ResumeLayout(false);
            this.tabAbout.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Set by the Cancel and OK pictures just before Close. frmOptions_Closing saves only while
        /// it is false, so closing by any other route also saves.
        /// </summary>
        private bool IsCancel = false;
        /// <summary>
        /// Index into SavedSessions and SavedSessionsDisp of the session on show. DisplaySession
        /// wraps it back into range after every change.
        /// </summary>
        private int SessionInt;
        /// <summary>
        /// Full paths of the browsed month's session files. SavedSessionsDisp holds the text shown
        /// for each file at the same index, so the two lists must always grow and shrink together.
        /// </summary>
        private ArrayList SavedSessions = new ArrayList();
        private ArrayList SavedSessionsDisp = new ArrayList();
        /// <summary>
        /// Driver chosen on the GPS tab, as an index into GPSAccess from 0 to 3. Only SaveOptions
        /// copies it to Variables.GPSDriver.
        /// </summary>
        private int GPSDriverInt;
        /// <summary>
        /// Display names of the four drivers. lblGPSAccess_TextChanged compares the label text with
        /// them to pick a settings panel, so the names must stay distinct.
        /// </summary>
        private string[] GPSAccess = new string[4];
        private int OrigTabHeight;
        private int OrigButtonsTop;
        private int PictCancelHeight;
        /// <summary>
        /// Paired device addresses as dash-separated hex text, in the same order as cmbBluetooth's
        /// items.
        /// </summary>
        private ArrayList BTAddresses = new ArrayList();

        /// <summary>
        /// 1-based number of the chosen skin, the same value as that thumbnail's Tag. LevelTags is
        /// read at LevelCurrent - 1.
        /// </summary>
        private int LevelCurrent;
        /// <summary>
        /// Number of skin folders found. It is -1 until the constructor fills the thumbnails, and
        /// since LevelCurrent is 0 until then, the range check in tmrResize_Tick keeps the timer
        /// idle.
        /// </summary>
        private int LevelCount = -1;
        /// <summary>
        /// Skin folder names in the order the folders were found; index n - 1 belongs to the
        /// thumbnail tagged n. It holds at most 30000 names.
        /// </summary>
        private string[] LevelTags = new string[30000];

        /// <summary>
        /// Screen size divided by 480 by 640. Used only for the first size and place of each
        /// thumbnail.
        /// </summary>
        public double RatioX = 1.0;
        public double RatioY = 1.0;
        /// <summary>
        /// Screen size divided by the designer's 240 by 320, used by the thumbnail animation. On a
        /// 480 by 640 screen RatioX is 1 and FRatioX is 2.
        /// </summary>
        public double FRatioX = 1.0;
        public double FRatioY = 1.0;

        /// <summary>
        /// Label text meaning no key is assigned. SaveOptions stores it as an empty string.
        /// </summary>
        private string btnString = "<tap here to assign to a button>";
        /// <summary>
        /// Label text shown while waiting for a key. For a label still showing it, SaveOptions
        /// leaves the stored key as it was.
        /// </summary>
        private string btnAssign = "<press the button>";
        /// <summary>
        /// Waiting flags, each set by tapping the matching label. AssignKey fills the first waiting
        /// action in the order split, start/stop, backlight and clears that action's flag.
        /// </summary>
        private bool btnBacklight;
        private bool btnStartStop;
        private bool btnSplit;

        /// <summary>
        /// True while the down or up arrow is held. tmrUpDown_Tick steps nmrAutoSplit in that
        /// direction on each tick.
        /// </summary>
        private bool AutoSplitD;
        private bool AutoSplitU;

        /// <summary>
        /// Slots 1 to 6 hold the buttons for application keys 1 to 6; slot 0 stays empty.
        /// </summary>
        private HardwareButton[] hwb = new HardwareButton[7];


        /// <summary>
        /// The setup order matters. Thumbnails are added before ResizeAll, then images and colours
        /// are applied. Saved values are then copied into the controls, which fires their
        /// CheckedChanged and TextChanged handlers. After that datSession is set, which loads the
        /// sessions. Last come the GPS driver label and, if a radio object exists, the Bluetooth
        /// list.
        /// </summary>
        public frmOptions()
        {

            //
            // required by windows forms
            InitializeComponent();
            //
            KeyPreview = true;
            // frmOptions_KeyUp turns key presses into key assignments. KeyPreview lets the form
            // see keys before the focused control does.
            this.KeyUp += new KeyEventHandler(frmOptions_KeyUp);

            // hardware buttons
            HBConfig();

            //
            // apply colors
            //
            this.BackColor = Variables.BGColor;

            //
            // resize all
            //
            RatioX = Screen.PrimaryScreen.Bounds.Width / 480.0;
            RatioY = Screen.PrimaryScreen.Bounds.Height / 640.0;

            // On a 240 by 320 screen, RatioX and RatioY are 0.5 and FRatioX and FRatioY are 1.
            FRatioX = Screen.PrimaryScreen.Bounds.Width / 240.0;
            FRatioY = Screen.PrimaryScreen.Bounds.Height / 320.0;

            // fill skin preview

            tmrResize.Enabled = false;
            // Every subfolder of gfx counts as a skin, numbered in the order GetDirectories
            // returns them. The animation timer stays off while thumbnails are added and is turned
            // back on once LevelCurrent has been set.
            string[] skinFolders = System.IO.Directory.GetDirectories(Functions.StartupPath + "\\gfx\\");
            LevelCount = 0;

            // Falls back to the first skin when no folder name equals Variables.Skin.
            int selectedSkin = 1;

            foreach (string skinFolder in skinFolders)
            {
                LevelCount++;

                PictureBox thumb = new PictureBox();
                // Thumbnail source, in order: the skin's own Thumb.png, then NoThumb.png from the
                // current skin's folder, then the shared NoThumb.png in gfx.
                if (!System.IO.File.Exists(skinFolder + "\\Thumb.png"))
                {
                    if (!System.IO.File.Exists(Functions.StartupPath + "\\gfx\\" + Variables.Skin + "\\NoThumb.png"))
                    {
                        // Backslashes are turned into the platform's directory separator before
                        // the bitmap file is opened.
                        thumb.Image = new Bitmap((Functions.StartupPath + "\\gfx\\NoThumb.png").Replace('\\', System.IO.Path.DirectorySeparatorChar));
                    }
                    else
                    {
                        thumb.Image = new Bitmap((Functions.StartupPath + "\\gfx\\" + Variables.Skin + "\\NoThumb.png").Replace('\\', System.IO.Path.DirectorySeparatorChar));
                    }
                }
                else
                {
                    thumb.Image = new Bitmap((skinFolder + "\\Thumb.png").Replace('\\', System.IO.Path.DirectorySeparatorChar));
                }
                // The skin name is the folder's own name, and it is compared with Variables.Skin.
                LevelTags[LevelCount - 1] = new System.IO.DirectoryInfo(skinFolder).Name;
                // The last matching folder wins. The folder names are unique within gfx, so at
                // most one can match.
                if (LevelTags[LevelCount - 1] == Variables.Skin)
                {
                    selectedSkin = LevelCount;
                }
                // Tag holds the 1-based skin number as text. tmrResize_Tick and PreviewPics_Click
                // read it back with Convert.ToInt32.
                thumb.Tag = Convert.ToString(LevelCount);
                thumb.SizeMode = PictureBoxSizeMode.StretchImage;

                // Start size is 37.5 by 50, with both sides scaled by the width ratio. With RatioX
                // 0.5 a thumbnail starts 18 by 25 after truncation.
                thumb.Width = (int)(37.5 * RatioX);
                thumb.Height = (int)(50 * RatioX);

                // The first skin starts at double size, for example 36 by 50 with RatioX 0.5.
                if (LevelCount == 1)
                {
                    thumb.Width *= 2;
                    thumb.Height *= 2;
                }

                // The first thumbnail is centred in pnlImages. Each later one moves right by
                // 75*RatioX, plus 2*RatioX per step, plus one small width per step beyond the
                // second. With RatioX 0.5 and a 156-wide panel, thumbnail 2 (18 wide) lands at 78
                // - 9 + 37 + 1 = 107.
                thumb.Left = pnlImages.Width / 2 - thumb.Width / 2;
                if (LevelCount > 1)
                {
                    thumb.Left += (int)(75 * RatioX) + (int)((LevelCount - 1) * 2 * RatioX + (int)((LevelCount - 2) * 37.5 * RatioX));
                }
                thumb.Top = pnlImages.Height / 2 - thumb.Height / 2;
                // Tapping any thumbnail selects its skin through PreviewPics_Click.
                thumb.Click += new EventHandler(this.PreviewPics_Click);

                pnlImages.Controls.Add(thumb);
            }

            // UpdatePreview reads LevelTags[LevelCurrent - 1], so LevelCurrent must be a valid
            // 1-based number before it runs.
            LevelCurrent = selectedSkin;
            UpdatePreview();
            tmrResize.Enabled = true;

            //
            // set size of all elements
            //
            Functions.ResizeAll(this);

            //
            // variables
            //
            OrigTabHeight = tabPages.Height;
            OrigButtonsTop = pnlButtons.Top;
            PictCancelHeight = pictCancel.Height;

            //
            // load images
            //
            pictDelete.Top = pictCSV.Height + pictCSV.Top;
            // The delete and GPX pictures are placed straight under the CSV row after resizing, so
            // the two rows of export buttons touch at any scale.
            pictGPX.Top = pictDelete.Top;
            // The designer leaves these picture boxes empty; every button and check image comes
            // from the current skin through Functions.LoadImage.
            Functions.LoadImage(ref pictCancel, Images.Cancel);
            Functions.LoadImage(ref pictOK, Images.OK);
            Functions.LoadImage(ref pictRight, Images.Right);
            Functions.LoadImage(ref pictLeft, Images.Left);
            Functions.LoadImage(ref pictGPSFalse, Images.CheckFalse);
            Functions.LoadImage(ref pictGPSTrue, Images.CheckTrue);
            Functions.LoadImage(ref pictMetricFalse, Images.CheckFalse);
            Functions.LoadImage(ref pictMetricTrue, Images.CheckTrue);
            Functions.LoadImage(ref pictAutoSplitDown, Images.Down);
            Functions.LoadImage(ref pictAutoSplitUp, Images.Up);
            Functions.LoadImage(ref pictVibrateFalse, Images.CheckFalse);
            Functions.LoadImage(ref pictVibrateTrue, Images.CheckTrue);
            Functions.LoadImage(ref pictAlternativeFalse, Images.CheckFalse);
            Functions.LoadImage(ref pictAlternativeTrue, Images.CheckTrue);
            Functions.LoadImage(ref pictBacklightOffAfterKeyPressFalse, Images.CheckFalse);
            Functions.LoadImage(ref pictBacklightOffAfterKeyPressTrue, Images.CheckTrue);
            Functions.LoadImage(ref pictYearD, Images.Lefts);
            Functions.LoadImage(ref pictYearU, Images.Rights);
            Functions.LoadImage(ref pictMonthD, Images.Lefts);
            Functions.LoadImage(ref pictMonthU, Images.Rights);
            Functions.LoadImage(ref pictFileD, Images.Lefts);
            Functions.LoadImage(ref pictFileU, Images.Rights);
            Functions.LoadImage(ref pictKML, Images.kml);
            Functions.LoadImage(ref pictCSV, Images.csv);
            Functions.LoadImage(ref pictAlwaysOnFalse, Images.CheckFalse);
            Functions.LoadImage(ref pictAlwaysOnTrue, Images.CheckTrue);
            Functions.LoadImage(ref pictLaptimeFalse, Images.CheckFalse);
            Functions.LoadImage(ref pictLaptimeTrue, Images.CheckTrue);
            Functions.LoadImage(ref pictDelete, Images.delete);
            Functions.LoadImage(ref pictGPX, Images.gpx);
            Functions.LoadImage(ref pictGPSLeft, Images.Lefts);
            Functions.LoadImage(ref pictGPSRight, Images.Rights);
            Functions.LoadImage(ref pictVibrateOnClickFalse, Images.CheckFalse);
            Functions.LoadImage(ref pictVibrateOnClickTrue, Images.CheckTrue);
            Functions.LoadImage(ref pictSkinRight, Images.RightSkin);
            Functions.LoadImage(ref pictSkinLeft, Images.LeftSkin);

            //
            // set color of all labels
            //
            Functions.SetColor(ref this.lblMetric);
            // Every label on the tabs is recoloured through Functions.SetColor.
            Functions.SetColor(ref this.lblAbout);
            Functions.SetColor(ref this.lblBaudRate);
            Functions.SetColor(ref this.lblCOMPort);
            Functions.SetColor(ref this.lblGPSOptions);
            Functions.SetColor(ref this.lblAutomaticSplit);
            Functions.SetColor(ref this.lblNoAutoSplit);
            Functions.SetColor(ref this.lblOptions);
            Functions.SetColor(ref this.lblCountdown);
            Functions.SetColor(ref this.lnkVibrate);
            Functions.SetColor(ref this.lblYear);
            Functions.SetColor(ref this.lblMonth);
            Functions.SetColor(ref this.lblSessions);
            Functions.SetColor(ref this.lblRename);
            Functions.SetColor(ref this.lblGPSAccess);
            Functions.SetColor(ref this.lblAllOptions);
            Functions.SetColor(ref this.lblAboutTitle);
            Functions.SetColor(ref this.lblUrl);
            Functions.SetColor(ref this.lblSkin);
            Functions.SetColor(ref this.lblTitle);
            Functions.SetColor(ref this.lblPreview);
            Functions.SetColor(ref this.lblUrlSkins);
            Functions.SetColor(ref this.lblGPS);
            Functions.SetColor(ref this.lblCountdown);
            Functions.SetColor(ref this.lblCSound);
            Functions.SetColor(ref this.lblAlternative);
            Functions.SetColor(ref this.lblSoundfile);
            Functions.SetColor(ref this.lblFile);
            Functions.SetColor(ref this.lblAllOptions);
            Functions.SetColor(ref this.lblVibrateOnClick);
            Functions.SetColor(ref this.lblAlwaysOn);
            Functions.SetColor(ref this.lblLaptime);
            Functions.SetColor(ref this.lblHButtons);
            Functions.SetColor(ref this.lblBacklightOffAfterKeyPress);
            Functions.SetColor(ref this.lblButtonBacklight);
            Functions.SetColor(ref this.lblButtonSplit);
            Functions.SetColor(ref this.lblButtonStartStop);
            Functions.SetColor(ref this.lblStartStop);
            Functions.SetColor(ref this.lblSplit);
            Functions.SetColor(ref this.lblBacklightOnOff);
            Functions.SetColor(ref this.lblBluetooth);

            //
            // set backcolors of all panels
            //
            btnBluetooth.BackColor = Variables.BGColor;
            // Buttons, panels and tabs take the skin's background and foreground colours from
            // Variables, replacing the designer's fixed colour.
            btnBluetooth.ForeColor = Variables.FGColor;
            btnRename.BackColor = Variables.BGColor;
            btnRename.ForeColor = Variables.FGColor;
            btnRenameCancel.BackColor = Variables.BGColor;
            btnRenameCancel.ForeColor = Variables.FGColor;
            pnlNMEA.BackColor = Variables.BGColor;
            pnlImages.BackColor = Variables.BGColor;
            pnlOverAutoSplit.BackColor = Variables.BGColor;
            tabAbout.BackColor = Variables.BGColor;
            tabGPS.BackColor = Variables.BGColor;
            tabOptions.BackColor = Variables.BGColor;
            tabSessions.BackColor = Variables.BGColor;
            tabCountdown.BackColor = Variables.BGColor;
            tabAllOptions.BackColor = Variables.BGColor;
            this.tabSkins.BackColor = Variables.BGColor;
            this.pnlRename.BackColor = Variables.BGColor;
            this.tabHButtons.BackColor = Variables.BGColor;
            this.pnlBluetooth.BackColor = Variables.BGColor;


            //
            // set selections
            //
            cmbCOMPort.SelectedIndex = 0;
            // COM0: and 4800 are set first as defaults. The loops below replace them when a list
            // item matches the saved port or rate as text, so a saved value that is not in the
            // list leaves the defaults.
            cmbBaudrate.SelectedIndex = 2;
            // The saved unit index must be from 0 to 5 to match the six items.
            cmbAutomaticSplit.SelectedIndex = Variables.AutoSplitUnit;

            // NumericUpDown rejects values outside 0 to 1200, so the saved auto-split value must
            // lie in that range.
            nmrAutoSplit.Value = Variables.AutoSplitInt;
            // Assigning a saved flag fires CheckedChanged only when it differs from the designer
            // default. That is why each toggle's designer Checked value and its initially visible
            // picture agree, as they do for all eight toggles.
            chkGPS.Checked = Variables.GPSOn;

            for (int i = 0; i < cmbCOMPort.Items.Count; ++i)
            {
                if (Convert.ToString(cmbCOMPort.Items[i]) == Variables.COMPort)
                {
                    cmbCOMPort.SelectedIndex = i;
                }
            }
            for (int i = 0; i < cmbBaudrate.Items.Count; ++i)
            {
                // The saved rate is an integer and is compared as text, so 4800 matches the item
                // "4800".
                if (Convert.ToString(cmbBaudrate.Items[i]) == Convert.ToString(Variables.Baudrate))
                {
                    cmbBaudrate.SelectedIndex = i;
                }
            }
            chkMetric.Checked = Variables.MetricUnits;
            chkAlternative.Checked = Variables.AlternativePlayback;
            chkVibrate.Checked = Variables.CVibrate;
            this.lblCSound.Text = Variables.CSound;
            chkLaptime.Checked = Variables.LapTime;
            chkAlwaysOn.Checked = Variables.AlwaysOn;
            chkVibrateOnClick.Checked = Variables.VibrateOnClick;
            chkBacklightOffAfterKeyPress.Checked = Variables.BacklightOffAfterKeyPress;
            // An empty saved key name keeps the designer text btnString on the label.
            if (Variables.ButtonBacklight.Length > 0)
            {
                lblButtonBacklight.Text = Variables.ButtonBacklight;
            }
            if (Variables.ButtonSplit.Length > 0)
            {
                lblButtonSplit.Text = Variables.ButtonSplit;
            }
            if (Variables.ButtonStartStop.Length > 0)
            {
                lblButtonStartStop.Text = Variables.ButtonStartStop;
            }

            //
            // sessions of the current month
            //
            this.datSession.Value = DateTime.Now;

            //
            // bring panel to front in session tab
            //
            this.pnlRename.BringToFront();

            //
            // GPS device access
            //
            GPSAccess[0] = "Windows managed";
            // The index order matches the driver numbers stored in Variables.GPSDriver.
            // SaveOptions treats 1 as the NMEA case that restarts on a port or rate change.
            GPSAccess[1] = "NMEA";
            GPSAccess[2] = "Alternative NMEA";
            GPSAccess[3] = "Bluetooth device";
            GPSDriverInt = Variables.GPSDriver;
            // For drivers 1 to 3, setting the label fires lblGPSAccess_TextChanged, which shows
            // the matching panel. For driver 0 the text equals the designer text, so no event
            // fires and both panels stay hidden as designed. Variables.GPSDriver must be from 0 to
            // 3.
            lblGPSAccess.Text = GPSAccess[GPSDriverInt];

            // get bt adresses
            if (Variables.BT != null)
            {
                // The device list is refreshed only when a radio object already exists, so opening
                // the form neither creates one nor switches the radio on.
                this.btnBluetooth_Click(new System.Object(), new System.EventArgs());
            }

            Cursor.Current = Cursors.Default;
        }
        #endregion

        #region "Buttons"
        /// <summary>
        /// Gives the pressed key's name to whichever action is waiting, checking split, then
        /// start/stop, then backlight. It also clears that same name from the other two actions, so
        /// one key drives one action. Example: split is waiting and Up is on backlight, so split
        /// gets Up and backlight goes back to btnString. When no action is waiting, the key is
        /// ignored.
        /// </summary>
        private void AssignKey(string Code)
        {
            if (btnSplit == true)
            {
                lblButtonSplit.Text = Code;
                if (lblButtonBacklight.Text == Code) { lblButtonBacklight.Text = btnString; }
                if (lblButtonStartStop.Text == Code) { lblButtonStartStop.Text = btnString; }
                btnSplit = false;
                return;
            }
            if (btnStartStop == true)
            {
                lblButtonStartStop.Text = Code;
                if (lblButtonBacklight.Text == Code) { lblButtonBacklight.Text = btnString; }
                if (lblButtonSplit.Text == Code) { lblButtonSplit.Text = btnString; }
                btnStartStop = false;
                return;
            }
            if (btnBacklight == true)
            {
                lblButtonBacklight.Text = Code;
                if (lblButtonStartStop.Text == Code) { lblButtonStartStop.Text = btnString; }
                if (lblButtonSplit.Text == Code) { lblButtonSplit.Text = btnString; }
                btnBacklight = false;
                return;
            }
        }

        /// <summary>
        /// Maps key codes to the names stored for hardware keys. The six codes built as a letter OR
        /// F17 become Windows 1 to 6, and the four arrows and Enter keep their own names. Other
        /// keys are ignored, and each branch calls AssignKey, which does nothing unless an action
        /// is waiting.
        /// </summary>
        private void frmOptions_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == (Keys.A | Keys.F17))
            {
                AssignKey("Windows 1");
            }
            if (e.KeyCode == (Keys.B | Keys.F17))
            {
                AssignKey("Windows 2");
            }
            if (e.KeyCode == (Keys.C | Keys.F17))
            {
                AssignKey("Windows 3");
            }
            if (e.KeyCode == (Keys.D | Keys.F17))
            {
                AssignKey("Windows 4");
            }
            if (e.KeyCode == (Keys.E | Keys.F17))
            {
                AssignKey("Windows 5");
            }
            if (e.KeyCode == (Keys.F | Keys.F17))
            {
                AssignKey("Windows 6");
            }
            if (e.KeyCode == (Keys.Up))
            {
                AssignKey("Up");
            }
            if (e.KeyCode == (Keys.Down))
            {
                AssignKey("Down");
            }
            if (e.KeyCode == (Keys.Left))
            {
                AssignKey("Left");
            }
            if (e.KeyCode == (Keys.Right))
            {
                AssignKey("Right");
            }
            if (e.KeyCode == (Keys.Enter))
            {
                AssignKey("Enter");
            }
        }

        /// <summary>
        /// Marks the close as a cancel so frmOptions_Closing skips SaveOptions.
        /// </summary>
        private void pictCancel_Click(System.Object sender, System.EventArgs e)
        {
            Functions.ClickVibrate();
            IsCancel = true;
            this.Close();
        }
        /// <summary>
        /// Clears the cancel mark, so the Closing handler saves.
        /// </summary>
        private void pictOK_Click(System.Object sender, System.EventArgs e)
        {
            Functions.ClickVibrate();
            IsCancel = false;
            this.Close();
        }
        #endregion

        #region "Save Options"
        /// <summary>
        /// Runs on every close. It hands key handling and focus back to the main form, stops the
        /// thumbnail timer, lowers the input panel, saves unless Cancel was used, and disposes this
        /// form.
        /// </summary>
        private void frmOptions_Closing(object sender, CancelEventArgs e)
        {

            this.KeyPreview = false;
            StartMother.KeyPreview = true;
            StartMother.Focus();

            tmrResize.Enabled = false;

            SIP.Enabled = false;

            if (IsCancel == false)
            {
                SaveOptions();
            }

            // The form disposes itself here, so the same instance cannot be shown again; the
            // caller must create a new one.
            this.Dispose();
        }

        /// <summary>
        /// Copies the controls into Variables, then brings the running GPS object, the backlight
        /// power request and the skin in line with the new values, and finally writes everything
        /// through Functions.SaveOptions.
        /// </summary>
        private void SaveOptions()
        {
            Variables.GPSOn = chkGPS.Checked;
            Variables.MetricUnits = this.chkMetric.Checked;
            Variables.AutoSplitInt = Convert.ToInt32(this.nmrAutoSplit.Value);
            Variables.AutoSplitUnit = cmbAutomaticSplit.SelectedIndex;
            Variables.CSound = this.lblCSound.Text;
            Variables.CVibrate = this.chkVibrate.Checked;
            Variables.AlternativePlayback = this.chkAlternative.Checked;
            Variables.LapTime = this.chkLaptime.Checked;
            Variables.VibrateOnClick = this.chkVibrateOnClick.Checked;

            // BTAddresses and the combo items are filled in the same order, so the selected index
            // picks the matching address. The combo needs a selection whenever it has items.
            if (cmbBluetooth.Items.Count > 0)
            {
                Variables.BTAddress = Convert.ToString(BTAddresses[cmbBluetooth.SelectedIndex]);
                Variables.BTName = cmbBluetooth.GetItemText(cmbBluetooth.SelectedItem);
            }
            else
            {
                Variables.BTAddress = "";
                Variables.BTName = "";
            }

            // The power request changes only when the setting flips. Turning it on keeps the
            // returned handle in Variables.PowerManagement; turning it off releases that handle
            // and sets it back to zero.
            if (Variables.AlwaysOn != chkAlwaysOn.Checked)
            {
                if (chkAlwaysOn.Checked)
                {
                    // Asks for the BKL1: device to stay at D0, the full-power state, for as long
                    // as the handle is held.
                    Variables.PowerManagement = Functions.SetPowerRequirement("BKL1:", Functions.CEDevicePowerState.D0, Functions.POWER_NAME, IntPtr.Zero, 0);
                }
                else
                {
                    Functions.ReleasePowerRequirement(Variables.PowerManagement);
                    Variables.PowerManagement = IntPtr.Zero;
                }
            }
            Variables.AlwaysOn = chkAlwaysOn.Checked;

            // Case 1: GPS is on, the NMEA driver (index 1) is chosen, and the port or rate
            // changed, so the GPS object is rebuilt with the new settings. cmbBaudrate always has
            // one of its numeric items selected, so converting its text succeeds.
            if (Variables.GPSOn == true && (Variables.Baudrate != Convert.ToInt32(cmbBaudrate.Text) || Variables.COMPort != cmbCOMPort.Text) && GPSDriverInt == 1)
            {
                // dispose gps class
                if (Variables.gps != null)
                {
                    Variables.gps.Dispose();
                    Variables.gps = null;
                }
                //
                // save values
                //
                Variables.Baudrate = Convert.ToInt32(cmbBaudrate.Text);
                Variables.COMPort = cmbCOMPort.Text;
                // Storing the driver here makes the driver-change test below false, so the GPS
                // object is not rebuilt a second time.
                Variables.GPSDriver = GPSDriverInt;

                //
                // init class
                //
                Variables.gps = new MyGPS();
                // All connection settings are copied into the new object before Start. The
                // Bluetooth address and name were already saved above, so the new object gets the
                // device picked on this form.
                Variables.gps.BaudRate = Functions.FormatBaudrates(Variables.Baudrate);
                Variables.gps.BaudRateInt = Variables.Baudrate;
                Variables.gps.ComPort = Variables.COMPort;
                Variables.gps.BTAddress = Variables.BTAddress;
                Variables.gps.BTName = Variables.BTName;

                //
                // start gps
                //
                Variables.gps.Start();
            }
            else
            {
                Variables.Baudrate = Convert.ToInt32(cmbBaudrate.Text);
                Variables.COMPort = cmbCOMPort.Text;
            }

            // Case 2: the driver changed while GPS is on, so the GPS object is rebuilt for the new
            // driver. Example: going from Windows managed to Bluetooth device skips case 1 (the
            // driver is not 1) and lands here.
            if (GPSDriverInt != Variables.GPSDriver && Variables.GPSOn == true)
            {
                // dispose gps class
                if (Variables.gps != null)
                {
                    Variables.gps.Dispose();
                    Variables.gps = null;
                }
                //
                // save values
                //
                Variables.GPSDriver = GPSDriverInt;

                //
                // init class
                //
                Variables.gps = new MyGPS();
                Variables.gps.BaudRate = Functions.FormatBaudrates(Variables.Baudrate);
                Variables.gps.BaudRateInt = Variables.Baudrate;
                Variables.gps.ComPort = Variables.COMPort;
                Variables.gps.BTAddress = Variables.BTAddress;
                Variables.gps.BTName = Variables.BTName;

                //
                // start gps
                //
                Variables.gps.Start();
            }
            else
            {
                // Reached when the driver is unchanged or GPS is off; only the choice is stored.
                Variables.GPSDriver = GPSDriverInt;
            }

            // Case 3: GPS is on but no object exists, for example when GPS was just switched on
            // with an unchanged driver and port.
            if (Variables.GPSOn == true && Variables.gps == null)
            {
                //
                // init class
                //
                Variables.gps = new MyGPS();
                Variables.gps.BaudRate = Functions.FormatBaudrates(Variables.Baudrate);
                Variables.gps.BaudRateInt = Variables.Baudrate;
                Variables.gps.ComPort = Variables.COMPort;
                Variables.gps.BTAddress = Variables.BTAddress;
                Variables.gps.BTName = Variables.BTName;

                //
                // start gps
                //
                Variables.gps.Start();
            }
            // Case 4: GPS was switched off, so the running object is disposed and cleared.
            if (Variables.GPSOn == false && Variables.gps != null)
            {
                // dispose gps class
                Variables.gps.Dispose();
                Variables.gps = null;
            }

            //
            // change skin
            //
            if (this.LevelTags[this.LevelCurrent - 1] != Variables.Skin)
            {
                // A different skin folder is stored, its colours are loaded, and then the main
                // form reloads its skin through StartMother.
                Variables.Skin = this.LevelTags[this.LevelCurrent - 1];

                // load new colors
                Functions.LoadColors();

                // reload skin
                StartMother.LoadSkin();
            }

            // buttons
            if (lblButtonStartStop.Text != btnAssign)
            {
                // btnString is saved as an empty string, and any other text is saved as the key
                // name. A label still showing btnAssign skips this block and keeps the previously
                // stored key.
                Variables.ButtonStartStop = lblButtonStartStop.Text == btnString ? "" : lblButtonStartStop.Text;
            }
            if (lblButtonSplit.Text != btnAssign)
            {
                Variables.ButtonSplit = lblButtonSplit.Text == btnString ? "" : lblButtonSplit.Text;
            }
            if (lblButtonBacklight.Text != btnAssign)
            {
                Variables.ButtonBacklight = lblButtonBacklight.Text == btnString ? "" : lblButtonBacklight.Text;
            }
            Variables.BacklightOffAfterKeyPress = chkBacklightOffAfterKeyPress.Checked;

            // save to file
            Functions.SaveOptions();
        }

        #endregion

        #region "Navigation"
        /// <summary>
        /// Moves one tab right, wrapping from the last tab (index 7) back to 0. The numeric input
        /// panel is lowered first.
        /// </summary>
        private void pictRight_Click(System.Object sender, System.EventArgs e)
        {
            Functions.ClickVibrate();
            SIP2.Enabled = false;
            // tab right
            int tabInt = this.tabPages.SelectedIndex + 1;
            if (tabInt >= this.tabPages.TabPages.Count) { tabInt = 0; }
            this.tabPages.SelectedIndex = tabInt;
        }

        /// <summary>
        /// Moves one tab left, wrapping from 0 to the last tab.
        /// </summary>
        private void pictLeft_Click(System.Object sender, System.EventArgs e)
        {
            Functions.ClickVibrate();
            // tab left
            SIP2.Enabled = false;
            int tabInt = this.tabPages.SelectedIndex - 1;
            if (tabInt < 0) { tabInt = this.tabPages.TabPages.Count - 1; }
            this.tabPages.SelectedIndex = tabInt;
        }
        #endregion


        /// <summary>
        /// Shows the picture that matches the hidden checkbox. Every on/off setting on this form
        /// uses this same pattern with its own pair of pictures.
        /// </summary>
        private void chkGPS_CheckStateChanged(object sender, EventArgs e)
        {
            if (chkGPS.Checked == true)
            {
                pictGPSTrue.Visible = true;
                pictGPSFalse.Visible = false;
            }
            else
            {
                pictGPSTrue.Visible = false;
                pictGPSFalse.Visible = true;
            }
        }

        /// GPS
        private void CheckGPS()
        {
            // Flipping Checked fires chkGPS_CheckStateChanged, which swaps the pictures. The label
            // and both pictures all call here.
            Functions.ClickVibrate();
            if (chkGPS.Checked == true)
            {
                chkGPS.Checked = false;
            }
            else
            {
                chkGPS.Checked = true;
            }
        }

        private void lblGPS_Click(object sender, EventArgs e)
        {
            CheckGPS();
        }

        private void pictGPSFalse_Click(object sender, EventArgs e)
        {
            CheckGPS();
        }

        private void pictGPSTrue_Click(object sender, EventArgs e)
        {
            CheckGPS();
        }

        /// <summary>
        /// Index 4 is the GPS tab in the order the tabs are added.
        /// </summary>
        public void ShowGPS()
        {
            this.tabPages.SelectedIndex = 4;
        }

        /// <summary>
        /// Index 3 is the Countdown tab.
        /// </summary>
        public void ShowCountdown()
        {
            this.tabPages.SelectedIndex = 3;
        }

        /// <summary>
        /// The same picture swap for metric units. SaveOptions stores chkMetric as
        /// Variables.MetricUnits, which the exports read to convert speeds.
        /// </summary>
        private void chkMetric_CheckStateChanged(object sender, EventArgs e)
        {
            if (chkMetric.Checked == true)
            {
                pictMetricFalse.Visible = false;
                pictMetricTrue.Visible = true;
            }
            else
            {
                pictMetricTrue.Visible = false;
                pictMetricFalse.Visible = true;
            }
        }

        private void CheckMetric()
        {
            Functions.ClickVibrate();
            if (chkMetric.Checked == true)
            {
                chkMetric.Checked = false;
            }
            else
            {
                chkMetric.Checked = true;
            }
        }

        private void pictMetricTrue_Click(object sender, EventArgs e)
        {
            CheckMetric();
        }

        private void pictMetricFalse_Click(object sender, EventArgs e)
        {
            CheckMetric();
        }

        private void lblMetric_Click(object sender, EventArgs e)
        {
            CheckMetric();
        }

        /// <summary>
        /// Delay before the first repeat of the arrows. The MouseUp handlers set tmrUpDown back to
        /// it, because the first tick shortens the interval to 100 ms.
        /// </summary>
        private int UpDownDelay = 800;

        // timer to automatically increase / decrease the value
        private void tmrUpDown_Tick(object sender, EventArgs e)
        {
            // After the first tick the interval drops to 100 ms. Holding up from 10 gives 11 at
            // the press, 12 at 0.8 s, and one more every 0.1 s after that, so 17 at 1.3 s. Values
            // stop at Minimum and Maximum.
            tmrUpDown.Interval = 100;
            if (AutoSplitD == true)
            {
                if (nmrAutoSplit.Value > nmrAutoSplit.Minimum)
                {
                    nmrAutoSplit.Value--;
                }
                else
                {
                    nmrAutoSplit.Value = nmrAutoSplit.Minimum;
                }
            }
            if (AutoSplitU == true)
            {
                if (nmrAutoSplit.Value < nmrAutoSplit.Maximum)
                {
                    nmrAutoSplit.Value++;
                }
                else
                {
                    nmrAutoSplit.Value = nmrAutoSplit.Maximum;
                }
            }
        }

        /// <summary>
        /// Steps once at the press, then lets the timer repeat for as long as the arrow is held.
        /// </summary>
        private void pictAutoSplitUp_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictAutoSplitUp.Image = Functions.SetPress(pictAutoSplitUp);
            if (nmrAutoSplit.Value < nmrAutoSplit.Maximum)
            {
                nmrAutoSplit.Value++;
            }
            else
            {
                nmrAutoSplit.Value = nmrAutoSplit.Maximum;
            }

            AutoSplitU = true;
            tmrUpDown.Enabled = true;
        }

        /// <summary>
        /// Restores the arrow image, stops repeating, and resets the delay for the next press.
        /// </summary>
        private void pictAutoSplitUp_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictAutoSplitUp, Images.Up);
            tmrUpDown.Enabled = false;
            AutoSplitU = false;
            tmrUpDown.Interval = UpDownDelay;
        }

        private void pictAutoSplitDown_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictAutoSplitDown.Image = Functions.SetPress(pictAutoSplitDown);
            if (nmrAutoSplit.Value > nmrAutoSplit.Minimum)
            {
                nmrAutoSplit.Value--;
            }
            else
            {
                nmrAutoSplit.Value = nmrAutoSplit.Minimum;
            }

            AutoSplitD = true;
            tmrUpDown.Enabled = true;
        }

        private void pictAutoSplitDown_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictAutoSplitDown, Images.Down);
            tmrUpDown.Enabled = false;
            AutoSplitD = false;
            tmrUpDown.Interval = UpDownDelay;
        }

        /// <summary>
        /// Opens a fixed web address through the shell.
        /// </summary>
        private void lblUrl_Click(object sender, EventArgs e)
        {
            Functions.ClickVibrate();
            ProcessStartInfo Proc = new ProcessStartInfo();
            Proc.UseShellExecute = true;
            Proc.FileName = "http://www.syvarel.example/?s=donations";
            Process.Start(Proc);
        }

        // vibrate
        private void chkVibrate_CheckStateChanged(object sender, EventArgs e)
        {
            if (chkVibrate.Checked == true)
            {
                pictVibrateFalse.Visible = false;
                pictVibrateTrue.Visible = true;
            }
            else
            {
                pictVibrateFalse.Visible = true;
                pictVibrateTrue.Visible = false;
            }
        }

        private void CheckVibrate()
        {
            Functions.ClickVibrate();
            Functions.ClickVibrate();
            if (chkVibrate.Checked == true)
            {
                chkVibrate.Checked = false;
            }
            else
            {
                chkVibrate.Checked = true;
            }
        }

        private void lnkVibrate_Click(object sender, EventArgs e)
        {
            CheckVibrate();
        }

        private void pictVibrateFalse_Click(object sender, EventArgs e)
        {
            CheckVibrate();
        }

        private void pictVibrateTrue_Click(object sender, EventArgs e)
        {
            CheckVibrate();
        }

        // alt. player
        private void chkAlternative_CheckStateChanged(object sender, EventArgs e)
        {
            if (chkAlternative.Checked == true)
            {
                pictAlternativeFalse.Visible = false;
                pictAlternativeTrue.Visible = true;
            }
            else
            {
                pictAlternativeFalse.Visible = true;
                pictAlternativeTrue.Visible = false;
            }
        }

        private void CheckAlternative()
        {
            Functions.ClickVibrate();
            if (chkAlternative.Checked == true)
            {
                chkAlternative.Checked = false;
            }
            else
            {
                chkAlternative.Checked = true;
            }
        }

        private void pictAlternativeFalse_Click(object sender, EventArgs e)
        {
            CheckAlternative();
        }

        private void pictAlternativeTrue_Click(object sender, EventArgs e)
        {
            CheckAlternative();
        }

        private void lblAlternative_Click(object sender, EventArgs e)
        {
            CheckAlternative();
        }

        // open sound file
        public void OpenReturn(string Checked)
        {
            // Public entry that replaces the sound-file text. SaveOptions later stores whatever
            // text the label holds as Variables.CSound.
            this.lblCSound.Text = Checked;
        }

        private void lblCSound_Click(object sender, EventArgs e)
        {
            // frmOpen gets this form through MyMother and is shown modeless, so this handler
            // returns before a file is picked.
            Functions.ClickVibrate();
            frmOpen myForm = new frmOpen();
            myForm.MyMother(this);
            myForm.Show();
        }


        // sessions
        private void datSession_ValueChanged(object sender, EventArgs e)
        {
            // Any change to the browsed date, from the arrows or the constructor, updates the year
            // and month labels and reloads the list. The month name follows the current culture.
            lblYear.Text = datSession.Value.Year.ToString();
            lblMonth.Text = datSession.Value.ToString("MMMM");
            GetSessions();
        }

        private void pictYearD_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictYearD.Image = Functions.SetPress(pictYearD);
            // AddYears and AddMonths clamp the day, so 31 March minus one month is the last day of
            // February. The list only uses the year and month.
            this.datSession.Value = this.datSession.Value.AddYears(-1);
        }

        private void pictMonthD_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictMonthD.Image = Functions.SetPress(pictMonthD);
            this.datSession.Value = this.datSession.Value.AddMonths(-1);
        }

        private void pictYearU_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictYearU.Image = Functions.SetPress(pictYearU);
            this.datSession.Value = this.datSession.Value.AddYears(1);
        }

        private void pictMonthU_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictMonthU.Image = Functions.SetPress(pictMonthU);
            this.datSession.Value = this.datSession.Value.AddMonths(1);
        }

        /// <summary>
        /// Rebuilds both lists from the sessions folder, keeping the files whose creation time
        /// falls in the browsed year and month, and shows the last one. Files are filtered by
        /// creation time, not by the date in their name.
        /// </summary>
        private void GetSessions()
        {
            SessionInt = 0;

            SavedSessions.Clear();
            SavedSessionsDisp.Clear();

            // A missing sessions folder leaves both lists empty, and the label then reads none.
            if (System.IO.Directory.Exists(Functions.StartupPath + "\\sessions"))
            {
                System.IO.FileInfo C;
                // Each path is rebuilt from the file's own name, as the list below and the
                // exports take the folder part off by its text.
                string[] Files = Array.ConvertAll(System.IO.Directory.GetFiles(Functions.StartupPath + "\\sessions\\"), F => Functions.StartupPath + "\\sessions\\" + System.IO.Path.GetFileName(F));
                // in name order, so that the last is the newest default-named session
                Array.Sort(Files);
                foreach (string File in Files)
                {
                    System.DateTime D;
                    // Bare name: StartupPath\sessions\Run.txt gives Run.
                    string NewFile = File.Replace(Functions.StartupPath + "\\sessions\\", "").Replace(".txt", "");
                    C = new System.IO.FileInfo(File);
                    D = C.CreationTime;

                    if (D.Year == datSession.Value.Year)
                    {
                        if (D.Month == datSession.Value.Month)
                        {
                            // A name of three all-digit parts, 8, 6 and 3 characters long, counts
                            // as default and is shown as date and time only. Any other name is
                            // shown above the date and time: 20081016_212239_001 gives one line,
                            // Jogging gives two.
                            string[] L = NewFile.Split('_');
                            // The path is added before the name check, so both lists get exactly
                            // one entry per file and keep matching indexes.
                            SavedSessions.Add(File);

                            // format
                            // 20081016_212239_001
                            if (L.Length == 3
                                && L[0].Length == 8
                                && L[1].Length == 6
                                && L[2].Length == 3
                                && Functions.IsInteger(L[0])
                                && Functions.IsInteger(L[1])
                                && Functions.IsInteger(L[2]))
                            {
                                SavedSessionsDisp.Add(D.ToShortDateString() + " " + D.ToShortTimeString());
                            }
                            else
                            {
                                SavedSessionsDisp.Add(NewFile + "\r\n" + D.ToShortDateString() + " " + D.ToShortTimeString());
                            }
                        }

                    }

                }
            }

            // set to last item
            if (SavedSessions.Count > 1)
            {
                // With one file, 0 is already the last one.
                SessionInt = SavedSessions.Count - 1;
            }

            DisplaySession();
        }

        /// <summary>
        /// Wraps SessionInt, taking -1 to the last index and Count to 0, so the file arrows cycle.
        /// Example: with 3 files at index 2, the right arrow gives 3, which is shown as 0. With no
        /// sessions the label reads none.
        /// </summary>
        private void DisplaySession()
        {
            if (SavedSessions.Count < 1)
            {
                this.lblFile.Text = "none";
            }
            else
            {
                if (SessionInt < 0) { SessionInt = SavedSessions.Count - 1; }
                if (SessionInt >= SavedSessions.Count) { SessionInt = 0; }
                this.lblFile.Text = Convert.ToString(SavedSessionsDisp[SessionInt]);
            }
        }
        private void pictFileU_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictFileU.Image = Functions.SetPress(pictFileU);
            SessionInt++;
            DisplaySession();
        }

        private void pictFileD_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictFileD.Image = Functions.SetPress(pictFileD);
            SessionInt--;
            DisplaySession();
        }

        /// <summary>
        /// Writes the chosen session as a semicolon-separated file in the exports folder, with the
        /// same name and a .csv extension, so sessions\Run.txt becomes exports\Run.csv. Each stored
        /// line is passed through Crypto.decrypt3des with Variables.KeySeed and split on ';'. Field
        /// 0 is the action, 1 and 2 are latitude and longitude, 3 is altitude, 4 is speed and 5 is
        /// a time.
        /// </summary>
        private void pictCSV_Click(object sender, EventArgs e)
        {
            Functions.ClickVibrate();
            Cursor.Current = Cursors.WaitCursor;
            // SessionInt is used as it stands, because every change to it goes through
            // DisplaySession, which keeps it in range.
            if (SavedSessions.Count > 0 && Convert.ToString(SavedSessions[SessionInt]) != "" && System.IO.File.Exists(Convert.ToString(SavedSessions[SessionInt])))
            {
                System.IO.StreamReader SR = null;
                System.IO.StreamWriter SW = null;
                string tmpPos = "";
                try
                {
                    string File = Convert.ToString(SavedSessions[SessionInt]);
                    SR = new System.IO.StreamReader(File, System.Text.Encoding.Default);
                    if (!System.IO.Directory.Exists(Functions.StartupPath + "\\exports")) { System.IO.Directory.CreateDirectory(Functions.StartupPath + "\\exports"); }
                    SW = new System.IO.StreamWriter(File.Replace(Functions.StartupPath + "\\sessions", Functions.StartupPath + "\\exports").Replace(".txt", ".csv"), false, System.Text.Encoding.Default);
                    // header
                    SW.WriteLine("Action;Longitude;Latitude;Altitude;Speed;Timestamp;Milliseconds;");
                    tmpPos = "";
                    string tmp = "";
                    DateTime D = new DateTime();
                    DateTime D2 = new DateTime();
                    // Total paused time so far in milliseconds, added to every later position
                    // time.
                    int pauseOffset = 0;
                    // en-US culture, so speeds are read and written with a decimal point whatever
                    // the device culture is.
                    CultureInfo ci = new CultureInfo("en-US");

                    while ((tmpPos = SR.ReadLine()) != null)
                    {
                        if (tmpPos.Length > 0)
                        {
                            tmp = Crypto.decrypt3des(tmpPos, Variables.KeySeed);
                            string[] K = tmp.Split(';');
                            string milliseconds = "";
                            // Only Pos lines keep position, altitude and speed; fields 1 to 4 are
                            // blanked for every other action. Each decrypted line needs at least
                            // six fields, or the export stops with the error box.
                            if (K[0] != "Pos")
                            {
                                K[1] = "";
                                K[2] = "";
                                K[3] = "";
                                K[4] = "";
                            }
                            // Start
                            if (K[0] == "Start")
                            {
                                // Field 5 of Start, StopTime and Resume lines is a 15-character
                                // time. Characters 0-3 are the year, 4-5 the month, 6-7 the day,
                                // 9-10 the hour, 11-12 the minute and 13-14 the second; index 8 is
                                // skipped. For example, 20081016_212239 gives 2008-10-16 21:22:39.
                                // Start sets D, the base for all later position times.
                                D = new DateTime(Convert.ToInt32(K[5].Remove(4, 11)),
                                                 Convert.ToInt32(K[5].Remove(6, 9).Remove(0, 4)),
                                                 Convert.ToInt32(K[5].Remove(8, 7).Remove(0, 6)),
                                                 Convert.ToInt32(K[5].Remove(11, 4).Remove(0, 9)),
                                                 Convert.ToInt32(K[5].Remove(13, 2).Remove(0, 11)),
                                                 Convert.ToInt32(K[5].Remove(0, 13)));
                                K[5] = D.ToShortDateString() + " " + D.ToLongTimeString();
                            }
                            else if (K[0] == "StopTime")
                            {
                                // StopTime keeps D2 so that the next Resume can measure the pause.
                                D2 = new DateTime(Convert.ToInt32(K[5].Remove(4, 11)),
                                                 Convert.ToInt32(K[5].Remove(6, 9).Remove(0, 4)),
                                                 Convert.ToInt32(K[5].Remove(8, 7).Remove(0, 6)),
                                                 Convert.ToInt32(K[5].Remove(11, 4).Remove(0, 9)),
                                                 Convert.ToInt32(K[5].Remove(13, 2).Remove(0, 11)),
                                                 Convert.ToInt32(K[5].Remove(0, 13)));
                                K[5] = D2.ToShortDateString() + " " + D2.ToLongTimeString();
                            }
                            else if (K[0] == "Resume")
                            {
                                DateTime D3 = new DateTime(
                                                  Convert.ToInt32(K[5].Remove(4, 11)),
                                                  Convert.ToInt32(K[5].Remove(6, 9).Remove(0, 4)),
                                                  Convert.ToInt32(K[5].Remove(8, 7).Remove(0, 6)),
                                                  Convert.ToInt32(K[5].Remove(11, 4).Remove(0, 9)),
                                                  Convert.ToInt32(K[5].Remove(13, 2).Remove(0, 11)),
                                                  Convert.ToInt32(K[5].Remove(0, 13)));
                                // Each Resume adds its pause, from the last StopTime to the
                                // Resume, to the offset that is applied to later position lines.
                                pauseOffset += Convert.ToInt32((D3 - D2).TotalMilliseconds);
                                K[5] = D3.ToShortDateString() + " " + D3.ToLongTimeString();

                            }
                            else
                            {
                                // Other lines hold milliseconds since Start in field 5, and their
                                // time is D plus that value plus the pauses so far. Example: Start
                                // 10:00:00, StopTime 10:05:00 and Resume 10:07:00 give pauseOffset
                                // 120000, so a later line at 400000 ms becomes 10:08:40. The raw
                                // milliseconds go in the last column.
                                DateTime T = D;
                                T = T.AddMilliseconds(Convert.ToDouble(K[5]) + pauseOffset);
                                milliseconds = K[5];
                                K[5] = T.ToShortDateString() + " " + T.ToLongTimeString();
                            }

                            // speed unit
                            if (K[4].Length > 0 && double.TryParse(K[4], NumberStyles.Float, ci, out double Result))
                            {
                                // The stored speed is multiplied by 0.621371192 (kilometres to
                                // miles) when metric units are off, so 10 becomes 6.21371192.
                                // Empty or unreadable speeds are written unchanged.
                                if (Variables.MetricUnits == false)
                                {
                                    Result *= 0.621371192;
                                    K[4] = Result.ToString("G", ci);
                                }
                            }

                            // The columns are action, longitude (field 2), latitude (field 1),
                            // altitude, speed, time and milliseconds, in the header's order.
                            string line = K[0] + ";" + K[2] + ";" + K[1] + ";" + K[3] + ";" + K[4] + ";" + K[5] + ";" + milliseconds + ";";
                            if (SW != null) { SW.WriteLine(line); }
                        }
                    }
                    // Both streams are closed before the message, so the file is complete by the
                    // time its path is shown.
                    SR.Close();
                    SW.Close();
                    MessageBox.Show("Your file has been exported to:" + "\r\n" + "\r\n" + File.Replace(Functions.StartupPath + "\\sessions", Functions.StartupPath + "\\exports").Replace(".txt", ".csv"), "G-Watch", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
                catch (Exception ex)
                {
                    // On any failure both streams are closed and the raw line being read is shown.
                    // The part already written stays in exports.
                    if (SR != null) { SR.Close(); }
                    if (SW != null) { SW.Close(); }
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Error exporting the session:" + "\r\n" + ex.Message + "\r\n" + "\r\n" + "line: " + tmpPos, "G-Watch");
                }
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Writes the session's Pos lines as one KML line string in exports, with a .kml extension.
        /// Start, StopTime and Resume lines are skipped, so pauses leave no gap in the line.
        /// Coordinates are written as longitude, latitude, altitude, the order KML uses.
        /// </summary>
        private void pictKML_Click(object sender, EventArgs e)
        {
            Functions.ClickVibrate();
            Cursor.Current = Cursors.WaitCursor;
            if (SavedSessions.Count > 0 && Convert.ToString(SavedSessions[SessionInt]) != "" && System.IO.File.Exists(Convert.ToString(SavedSessions[SessionInt])))
            {
                System.IO.StreamReader SR = null;
                System.IO.StreamWriter SW = null;
                string tmpPos = "";
                try
                {
                    string File = Convert.ToString(SavedSessions[SessionInt]);
                    SR = new System.IO.StreamReader(File, System.Text.Encoding.Default);
                    if (!System.IO.Directory.Exists(Functions.StartupPath + "\\exports")) { System.IO.Directory.CreateDirectory(Functions.StartupPath + "\\exports"); }
                    SW = new System.IO.StreamWriter(File.Replace(Functions.StartupPath + "\\sessions", Functions.StartupPath + "\\exports").Replace(".txt", ".kml"), false, System.Text.Encoding.Default);
                    // header
                    SW.WriteLine(@"<?xml version=""1.0"" encoding=""UTF-8""?>");
                    SW.WriteLine(@"<kml creator=""G-Watch"" xmlns=""http://earth.google.com/kml/2.1"">");
                    SW.WriteLine(@"  <Document>");
                    // The file's bare name, XML-escaped with SecurityElement.Escape, names both
                    // the document and the placemark.
                    SW.WriteLine(@"    <name>" + System.Security.SecurityElement.Escape(File.Replace(Functions.StartupPath + "\\sessions\\", "").Replace(".txt", "")) + "</name>");
                    SW.WriteLine(@"    <Style id=""Style"">");
                    SW.WriteLine(@"      <LineStyle>");
                    SW.WriteLine(@"        <color>d10e0ee6</color>");
                    SW.WriteLine(@"        <width>4</width>");
                    SW.WriteLine(@"      </LineStyle>");
                    SW.WriteLine(@"    </Style>");
                    SW.WriteLine(@"    <Placemark>");
                    SW.WriteLine(@"      <name>" + System.Security.SecurityElement.Escape(File.Replace(Functions.StartupPath + "\\sessions\\", "").Replace(".txt", "")) + "</name>");
                    SW.WriteLine(@"      <styleUrl>#Style</styleUrl>");
                    SW.WriteLine(@"      <LineString>");
                    SW.WriteLine(@"        <tessellate>1</tessellate>");
                    SW.WriteLine(@"        <coordinates>");
                    tmpPos = "";
                    string tmp = "";

                    int pointCount = 0;

                    while ((tmpPos = SR.ReadLine()) != null)
                    {
                        if (tmpPos.Length > 0)
                        {
                            tmp = Crypto.decrypt3des(tmpPos, Variables.KeySeed);
                            string[] K = tmp.Split(';');

                            // Don't handle start,stop,resume entries
                            if (K[0] == "Pos")
                            {
                                // Empty fields become 0.0 so that each tuple keeps three numbers.
                                if (K[2] == "") { K[2] = "0.0"; }
                                if (K[1] == "") { K[1] = "0.0"; }
                                if (K[3] == "") { K[3] = "0.0"; }
                                string line = K[2] + "," + K[1] + "," + K[3] + " ";
                                if (SW != null) { SW.Write(line); }
                                pointCount++;
                                // A line break after every fifth point keeps the lines short;
                                // tuples are separated by spaces either way.
                                if (pointCount % 5 == 0 && SW != null) { SW.Write("\r\n"); }
                            }
                        }
                    }
                    SW.WriteLine(@"        </coordinates>");
                    SW.WriteLine(@"      </LineString>");
                    SW.WriteLine(@"    </Placemark>");
                    SW.WriteLine(@"  </Document>");
                    SW.WriteLine(@"</kml>");

                    SR.Close();
                    SW.Close();
                    MessageBox.Show("Your file has been exported to:" + "\r\n" + "\r\n" + File.Replace(Functions.StartupPath + "\\sessions", Functions.StartupPath + "\\exports").Replace(".txt", ".kml"), "G-Watch", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
                catch (Exception ex)
                {
                    if (SR != null) { SR.Close(); }
                    if (SW != null) { SW.Close(); }
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Error exporting the session:" + "\r\n" + ex.Message + "\r\n" + "\r\n" + "line: " + tmpPos, "G-Watch");
                }
            }
            Cursor.Current = Cursors.Default;
        }

        // chkAlwaysOn
        private void chkAlwaysOn_CheckStateChanged(object sender, EventArgs e)
        {
            // Tapping only changes the picture. The backlight power request itself changes in
            // SaveOptions, when the form closes with a different value.
            if (chkAlwaysOn.Checked == true)
            {
                pictAlwaysOnFalse.Visible = false;
                pictAlwaysOnTrue.Visible = true;
            }
            else
            {
                pictAlwaysOnFalse.Visible = true;
                pictAlwaysOnTrue.Visible = false;
            }
        }

        private void CheckAlwaysOn()
        {
            Functions.ClickVibrate();
            if (chkAlwaysOn.Checked == true)
            {
                chkAlwaysOn.Checked = false;
            }
            else
            {
                chkAlwaysOn.Checked = true;
            }
        }

        private void pictAlwaysOnTrue_Click(object sender, EventArgs e)
        {
            CheckAlwaysOn();
        }

        private void pictAlwaysOnFalse_Click(object sender, EventArgs e)
        {
            CheckAlwaysOn();
        }

        private void lblAlwaysOn_Click(object sender, EventArgs e)
        {
            CheckAlwaysOn();
        }

        // chkLaptime
        private void chkLaptime_CheckStateChanged(object sender, EventArgs e)
        {
            if (chkLaptime.Checked == true)
            {
                pictLaptimeFalse.Visible = false;
                pictLaptimeTrue.Visible = true;
            }
            else
            {
                pictLaptimeFalse.Visible = true;
                pictLaptimeTrue.Visible = false;
            }
        }

        private void CheckLaptime()
        {
            Functions.ClickVibrate();
            if (chkLaptime.Checked == true)
            {
                chkLaptime.Checked = false;
            }
            else
            {
                chkLaptime.Checked = true;
            }
        }

        private void pictLaptimeFalse_Click(object sender, EventArgs e)
        {
            CheckLaptime();
        }

        private void pictLaptimeTrue_Click(object sender, EventArgs e)
        {
            CheckLaptime();
        }

        private void lblLaptime_Click(object sender, EventArgs e)
        {
            CheckLaptime();
        }

        // Popup
        private void lblFile_Click(object sender, EventArgs e)
        {
            // Toggles the rename panel for the session on show. The box is filled with the first
            // line of the display text, which is the file name for a custom-named session. A
            // default-named session has no line break, so its date and time go into the box.
            Functions.ClickVibrate();
            if (SavedSessions.Count < 1 || SessionInt < 0 || SessionInt >= SavedSessions.Count) { return; }

            if (this.pnlRename.Visible == true)
            {
                this.SIP.Enabled = false;
                this.pnlRename.Visible = false;
                return;
            }
            else
            {
                string File = Convert.ToString(this.SavedSessionsDisp[SessionInt]);
                // Text that contains CRLF is cut at the first CR, keeping only the name line.
                if (File.Replace("\r\n", "") != File)
                {
                    string[] L = File.Split('\r');
                    File = L[0];
                }
                this.txtRename.Text = File;
                this.SIP.Enabled = true;
                this.pnlRename.Visible = true;
                this.txtRename.Focus();
                return;
            }
        }

        private void btnRenameCancel_Click(object sender, EventArgs e)
        {
            Functions.ClickVibrate();
            SIP.Enabled = false;
            pnlRename.Visible = false;
        }

        /// <summary>
        /// Renames the current session file to the typed name plus .txt in the sessions folder. An
        /// unchanged name just closes the panel, while an invalid or taken name shows a message and
        /// leaves the panel open. On success both lists are updated in place, so the shown index
        /// stays the same.
        /// </summary>
        private void btnRename_Click(object sender, EventArgs e)
        {
            Functions.ClickVibrate();
            string newFile = Functions.StartupPath + "\\sessions\\" + txtRename.Text + ".txt";
            // The same path as the current file means the name was not changed.
            if (newFile == Convert.ToString(this.SavedSessions[SessionInt]))
            {
                SIP.Enabled = false;
                pnlRename.Visible = false;
                return;

            }
            if (!Functions.IsValidFilename(txtRename.Text))
            {
                MessageBox.Show("This is not a valid filename!", "G-Watch");
                return;
            }

            if (System.IO.File.Exists(newFile))
            {
                MessageBox.Show("A file with this name already exists! Choose another name.", "G-Watch");
                return;
            }
            else
            {
                if (SavedSessions.Count > 0 && SessionInt >= 0 && SessionInt < SavedSessions.Count)
                {
                    try
                    {
                        System.IO.File.Move(Convert.ToString(SavedSessions[SessionInt]), newFile);
                        System.IO.FileInfo C = new System.IO.FileInfo(newFile);
                        SavedSessions[SessionInt] = newFile;
                        // A renamed session is shown as name above date and time, even if the new
                        // name fits the default pattern. The next GetSessions classifies it again.
                        SavedSessionsDisp[SessionInt] = txtRename.Text + "\r\n" + C.CreationTime.ToShortDateString() + " " + C.CreationTime.ToShortTimeString();
                        DisplaySession();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Couldn't rename the file:" + "\r\n" + "\r\n" + ex.Message, "G-Watch");
                        return;
                    }
                }
                SIP.Enabled = false;
                pnlRename.Visible = false;
            }
        }

        private void txtRename_GotFocus(object sender, EventArgs e)
        {
            SIP.Enabled = true;
        }

        /// <summary>
        /// Two-line text moves the label up and makes it taller. Sizes are scaled from the 320-high
        /// design and +0.5 rounds them. On a 640-high screen, two lines give top 252 and height 72;
        /// one line gives top 272 and height 52.
        /// </summary>
        private void lblFile_TextChanged(object sender, EventArgs e)
        {
            if (lblFile.Text.Replace("\r\n", "") != lblFile.Text)
            {
                lblFile.Top = (int)(126 * Screen.PrimaryScreen.Bounds.Height / 320.0 + 0.5);
                lblFile.Height = (int)(36 * Screen.PrimaryScreen.Bounds.Height / 320.0 + 0.5);
            }
            else
            {
                lblFile.Top = (int)(136 * Screen.PrimaryScreen.Bounds.Height / 320.0 + 0.5);
                lblFile.Height = (int)(26 * Screen.PrimaryScreen.Bounds.Height / 320.0 + 0.5);
            }
        }

        /// <summary>
        /// Deletes the session on show after a Yes answer; No is the default button. Nothing
        /// happens when the list is empty or the file has already gone.
        /// </summary>
        private void pictDelete_Click(object sender, EventArgs e)
        {
            Functions.ClickVibrate();
            if (SavedSessions.Count < 1 || SessionInt < 0 || SessionInt >= SavedSessions.Count) { return; }

            if (System.IO.File.Exists(Convert.ToString(SavedSessions[SessionInt])))
            {
                DialogResult answer = MessageBox.Show("Do you really want to delete the session \"" + Convert.ToString(SavedSessionsDisp[SessionInt]) + "\"?", "G-Watch", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (answer == DialogResult.Yes)
                {
                    try
                    {
                        // delete
                        System.IO.File.Delete(Convert.ToString(SavedSessions[SessionInt]));
                        // GetSessions reloads the month and moves the selection to the last
                        // remaining file in name order.
                        GetSessions();
                        DisplaySession();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Error deleting the session:" + "\r\n" + "\r\n" + ex.Message, "G-Watch");
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the Pos lines as GPX 1.1 track points in exports, with a .gpx extension. Start,
        /// StopTime and Resume lines only set the base time and the pause total, as in the CSV
        /// export.
        /// </summary>
        private void pictGPX_Click(object sender, EventArgs e)
        {
            Functions.ClickVibrate();
            Cursor.Current = Cursors.WaitCursor;
            if (SavedSessions.Count > 0 && Convert.ToString(SavedSessions[SessionInt]) != "" && System.IO.File.Exists(Convert.ToString(SavedSessions[SessionInt])))
            {
                System.IO.StreamReader SR = null;
                System.IO.StreamWriter SW = null;
                string tmpPos = "";
                try
                {
                    string File = Convert.ToString(SavedSessions[SessionInt]);
                    SR = new System.IO.StreamReader(File, System.Text.Encoding.Default);
                    if (!System.IO.Directory.Exists(Functions.StartupPath + "\\exports")) { System.IO.Directory.CreateDirectory(Functions.StartupPath + "\\exports"); }
                    SW = new System.IO.StreamWriter(File.Replace(Functions.StartupPath + "\\sessions", Functions.StartupPath + "\\exports").Replace(".txt", ".gpx"), false, System.Text.Encoding.Default);
                    // header
                    SW.WriteLine(@"<?xml version=""1.0"" encoding=""UTF-8""?>");
                    SW.WriteLine(@"<gpx version=""1.1"" creator=""G-Watch"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" schemaLocation=""http://www.topografix.com/GPX/1/1/gpx.xsd"" xmlns=""http://www.topografix.com/GPX/1/1"">");
                    SW.WriteLine(@"  <metadata>");
                    SW.WriteLine(@"    <name>" + System.Security.SecurityElement.Escape(File.Replace(Functions.StartupPath + "\\sessions\\", "").Replace(".txt", "")) + "</name>");
                    SW.WriteLine(@"    <desc></desc>");
                    SW.WriteLine(@"    <link href=""http://www.syvarel.example"">");
                    SW.WriteLine(@"      <text>G-Watch by syvarel</text>");
                    SW.WriteLine(@"    </link>");
                    SW.WriteLine(@"  </metadata>");
                    SW.WriteLine(@"  <trk>");
                    SW.WriteLine(@"    <name>" + System.Security.SecurityElement.Escape(File.Replace(Functions.StartupPath + "\\sessions\\", "").Replace(".txt", "")) + "</name>");
                    SW.WriteLine(@"    <trkseg>");
                    tmpPos = "";
                    string tmp = "";
                    CultureInfo ci = new CultureInfo("en-US");
                    DateTime D = new DateTime();
                    DateTime D2 = new DateTime();
                    int pauseOffset = 0;
                    while ((tmpPos = SR.ReadLine()) != null)
                    {
                        if (tmpPos.Length > 0)
                        {
                            tmp = Crypto.decrypt3des(tmpPos, Variables.KeySeed);
                            string[] K = tmp.Split(';');
                            // Start
                            if (K[0] == "Start")
                            {
                                D = new DateTime(Convert.ToInt32(K[5].Remove(4, 11)),
                                                 Convert.ToInt32(K[5].Remove(6, 9).Remove(0, 4)),
                                                 Convert.ToInt32(K[5].Remove(8, 7).Remove(0, 6)),
                                                 Convert.ToInt32(K[5].Remove(11, 4).Remove(0, 9)),
                                                 Convert.ToInt32(K[5].Remove(13, 2).Remove(0, 11)),
                                                 Convert.ToInt32(K[5].Remove(0, 13)));
                                K[5] = D.ToShortDateString() + " " + D.ToLongTimeString();
                            }
                            else if (K[0] == "StopTime")
                            {
                                D2 = new DateTime(Convert.ToInt32(K[5].Remove(4, 11)),
                                                 Convert.ToInt32(K[5].Remove(6, 9).Remove(0, 4)),
                                                 Convert.ToInt32(K[5].Remove(8, 7).Remove(0, 6)),
                                                 Convert.ToInt32(K[5].Remove(11, 4).Remove(0, 9)),
                                                 Convert.ToInt32(K[5].Remove(13, 2).Remove(0, 11)),
                                                 Convert.ToInt32(K[5].Remove(0, 13)));
                                K[5] = D2.ToShortDateString() + " " + D2.ToLongTimeString();
                            }
                            else if (K[0] == "Resume")
                            {
                                DateTime D3 = new DateTime(
                                                  Convert.ToInt32(K[5].Remove(4, 11)),
                                                  Convert.ToInt32(K[5].Remove(6, 9).Remove(0, 4)),
                                                  Convert.ToInt32(K[5].Remove(8, 7).Remove(0, 6)),
                                                  Convert.ToInt32(K[5].Remove(11, 4).Remove(0, 9)),
                                                  Convert.ToInt32(K[5].Remove(13, 2).Remove(0, 11)),
                                                  Convert.ToInt32(K[5].Remove(0, 13)));
                                pauseOffset += Convert.ToInt32((D3 - D2).TotalMilliseconds);
                                K[5] = D3.ToShortDateString() + " " + D3.ToLongTimeString();

                            }
                            else if (K[0] == "Pos")
                            {
                                // Point time is the Start time plus the pauses so far plus the
                                // line's milliseconds.
                                DateTime T = D;
                                T = T.AddMilliseconds(pauseOffset);
                                T = T.AddMilliseconds(Convert.ToDouble(K[5]));

                                // speed unit
                                if (K[4].Length > 0 && double.TryParse(K[4], NumberStyles.Float, ci, out double Result))
                                {
                                    if (Variables.MetricUnits == false)
                                    {
                                        Result *= 0.621371192;
                                        K[4] = Result.ToString("G", ci);
                                    }
                                }

                                if (SW != null)
                                {
                                    // lat is field 1 and lon is field 2, the same mapping as the
                                    // CSV columns.
                                    SW.WriteLine(@"      <trkpt lat=""" + K[1] + @""" lon=""" + K[2] + @""">");
                                    SW.WriteLine(@"        <ele>" + K[3] + "</ele>");
                                    // Time text is built from the parts as yyyy-MM-ddTHH:mm:ss.fff
                                    // with a trailing Z. For example, 10:08:40 on 16 October 2008
                                    // gives 2008-10-16T10:08:40.000Z.
                                    SW.WriteLine(@"        <time>" + T.Year.ToString("D4") + "-" + T.Month.ToString("D2") + "-" + T.Day.ToString("D2") + "T" + T.Hour.ToString("D2") + ":" + T.Minute.ToString("D2") + ":" + T.Second.ToString("D2") + "." + T.Millisecond.ToString("D3") + "Z" + "</time>");
                                    SW.WriteLine(@"        <speed>" + K[4] + "</speed>");
                                    SW.WriteLine(@"      </trkpt>");
                                }
                            }
                        }
                    }

                    SW.WriteLine(@"    </trkseg>");
                    SW.WriteLine(@"  </trk>");
                    SW.WriteLine(@"</gpx>");
                    SR.Close();
                    SW.Close();
                    MessageBox.Show("Your file has been exported to:" + "\r\n" + "\r\n" + File.Replace(Functions.StartupPath + "\\sessions", Functions.StartupPath + "\\exports").Replace(".txt", ".gpx"), "G-Watch", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
                catch (Exception ex)
                {
                    if (SR != null) { SR.Close(); }
                    if (SW != null) { SW.Close(); }
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Error exporting the session:" + "\r\n" + ex.Message + "\r\n" + "\r\n" + "line: " + tmpPos, "G-Watch");
                }
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Steps the driver choice down, wrapping from 0 to 3. The label change shows the matching
        /// panel.
        /// </summary>
        private void pictGPSLeft_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictGPSLeft.Image = Functions.SetPress(pictGPSLeft);
            GPSDriverInt--;
            if (GPSDriverInt < 0)
            {
                GPSDriverInt = GPSAccess.Length - 1;
            }
            lblGPSAccess.Text = GPSAccess[GPSDriverInt];
        }

        /// <summary>
        /// Steps the driver choice up, wrapping from 3 to 0.
        /// </summary>
        private void pictGPSRight_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictGPSRight.Image = Functions.SetPress(pictGPSRight);
            GPSDriverInt++;
            if (GPSDriverInt >= GPSAccess.Length)
            {
                GPSDriverInt = 0;
            }
            lblGPSAccess.Text = GPSAccess[GPSDriverInt];
        }

        /// <summary>
        /// Windows managed hides both panels. NMEA and Alternative NMEA show the port and rate
        /// panel, and Bluetooth device shows the device panel; the two panels share one place.
        /// </summary>
        private void lblGPSAccess_TextChanged(object sender, EventArgs e)
        {
            if (lblGPSAccess.Text == GPSAccess[0])
            {
                pnlBluetooth.Visible = false;
                pnlNMEA.Visible = false;
            }
            else if (lblGPSAccess.Text == GPSAccess[1])
            {
                pnlBluetooth.Visible = false;
                pnlNMEA.Visible = true;
            }
            else if (lblGPSAccess.Text == GPSAccess[2])
            {
                pnlBluetooth.Visible = false;
                pnlNMEA.Visible = true;
            }
            else if (lblGPSAccess.Text == GPSAccess[3])
            {
                pnlBluetooth.Visible = true;
                pnlNMEA.Visible = false;
            }
        }

        private void chkVibrateOnClick_CheckStateChanged(object sender, EventArgs e)
        {
            if (chkVibrateOnClick.Checked == true)
            {
                pictVibrateOnClickFalse.Visible = false;
                pictVibrateOnClickTrue.Visible = true;
            }
            else
            {
                pictVibrateOnClickTrue.Visible = false;
                pictVibrateOnClickFalse.Visible = true;
            }
        }

        private void CheckVibrateOnClick()
        {
            Functions.ClickVibrate();
            if (chkVibrateOnClick.Checked == true)
            {
                chkVibrateOnClick.Checked = false;
            }
            else
            {
                chkVibrateOnClick.Checked = true;
            }
        }

        private void pictVibrateOnClickTrue_Click(object sender, EventArgs e)
        {
            CheckVibrateOnClick();
        }

        private void pictVibrateOnClickFalse_Click(object sender, EventArgs e)
        {
            CheckVibrateOnClick();
        }

        private void lblVibrateOnClick_Click(object sender, EventArgs e)
        {
            CheckVibrateOnClick();
        }

        /// <summary>
        /// The numeric box raises the second input panel while it has focus.
        /// </summary>
        private void nmrAutoSplit_GotFocus(object sender, EventArgs e)
        {
            SIP2.Enabled = true;
        }

        private void nmrAutoSplit_LostFocus(object sender, EventArgs e)
        {
            SIP2.Enabled = false;
        }

        private void SIP2_EnabledChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each MouseDown swaps in a pressed image from Functions.SetPress, and the matching
        /// MouseUp reloads the normal skin image.
        /// </summary>
        private void pictLeft_MouseDown(object sender, MouseEventArgs e)
        {
            pictLeft.Image = Functions.SetPress(pictLeft);
        }

        private void pictLeft_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictLeft, Images.Left);
        }

        private void pictCancel_MouseDown(object sender, MouseEventArgs e)
        {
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

        private void pictRight_MouseDown(object sender, MouseEventArgs e)
        {
            pictRight.Image = Functions.SetPress(pictRight);
        }

        private void pictRight_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictRight, Images.Right);
        }

        private void pictCSV_MouseDown(object sender, MouseEventArgs e)
        {
            pictCSV.Image = Functions.SetPress(pictCSV);
        }

        private void pictCSV_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictCSV, Images.csv);
        }

        private void pictKML_MouseDown(object sender, MouseEventArgs e)
        {
            pictKML.Image = Functions.SetPress(pictKML);
        }

        private void pictKML_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictKML, Images.kml);
        }

        private void pictGPX_MouseDown(object sender, MouseEventArgs e)
        {
            pictGPX.Image = Functions.SetPress(pictGPX);
        }

        private void pictGPX_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictGPX, Images.gpx);
        }

        private void pictDelete_MouseDown(object sender, MouseEventArgs e)
        {
            pictDelete.Image = Functions.SetPress(pictDelete);
        }

        private void pictDelete_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictDelete, Images.delete);
        }

        private void pictYearD_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictYearD, Images.Lefts);
        }

        private void pictMonthD_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictMonthD, Images.Lefts);
        }

        private void pictFileD_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictFileD, Images.Lefts);
        }

        private void pictYearU_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictYearU, Images.Rights);
        }

        private void pictMonthU_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictMonthU, Images.Rights);
        }

        private void pictFileU_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictFileU, Images.Rights);
        }

        private void pictGPSLeft_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictGPSLeft, Images.Lefts);
        }

        private void pictGPSRight_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictGPSRight, Images.Rights);
        }

        /// <summary>
        /// Opens the skins web address through the shell. Unlike the other taps, it does not
        /// vibrate.
        /// </summary>
        private void lblUrlSkins_Click(object sender, EventArgs e)
        {
            ProcessStartInfo Proc = new ProcessStartInfo();
            Proc.UseShellExecute = true;
            Proc.FileName = "http://www.syvarel.example/?s=gwatch/skins";
            Process.Start(Proc);
        }

        /// <summary>
        /// On each tick, every thumbnail moves one step toward its target. The chosen skin grows
        /// toward 75 by 100, scaled by FRatio, and sits in the middle of pnlImages. The others
        /// shrink toward 37.5 by 50 and line up to its left or right. Once a thumbnail reaches its
        /// target size and place, later ticks leave it unchanged.
        /// </summary>
        private void tmrResize_Tick(object sender, EventArgs e)
        {
            // Does nothing until the constructor has set a valid LevelCurrent.
            if (LevelCurrent > 0 && LevelCurrent <= LevelCount)
            {
                int skinIndex;
                int targetTop;
                int targetLeft;

                int stepsRight;
                int stepsLeft;
                foreach (Control C in pnlImages.Controls)
                {
                    skinIndex = Convert.ToInt32(Convert.ToString(C.Tag));
                    targetTop = 0;
                    targetLeft = 0;

                    if (skinIndex < LevelCurrent)
                    {
                        stepsLeft = LevelCurrent - skinIndex;

                        // A width within 2 of the small size (37.5*FRatioX) snaps to it; a larger
                        // thumbnail otherwise shrinks by 3*FRatioX per tick. With FRatioX 1, a
                        // 75-wide thumbnail reaches 36 after 13 ticks and snaps to 37 on the 14th,
                        // about 0.28 s.
                        if (C.Width > (int)(35.5 * FRatioX) && C.Width < (int)(39.5 * FRatioX)) { C.Width = (int)(37.5 * FRatioX); }
                        if (C.Height > (int)(47 * FRatioY) && C.Height < (int)(53 * FRatioY)) { C.Height = (int)(50 * FRatioY); }
                        if (C.Width > (int)(37.5 * FRatioX)) { C.Width -= (int)(3 * FRatioX); }
                        if (C.Height > (int)(50 * FRatioY)) { C.Height -= (int)(4 * FRatioY); }

                        targetTop = pnlImages.Height / 2 - C.Height / 2;
                        // Left neighbours line up leftward from the chosen thumbnail. With FRatioX
                        // 1 and a 156-wide panel, the chosen one sits at 41 and the one before it
                        // at 78 - 37 - 2 - 37 = 2.
                        targetLeft = pnlImages.Width / 2 - (int)(37.5 * FRatioX) -
                            (int)(stepsLeft * 2 * FRatioX) -
                            (int)(stepsLeft * 37.5 * FRatioX);
                    }

                    if (skinIndex > LevelCurrent)
                    {
                        stepsRight = skinIndex - LevelCurrent;

                        if (C.Width > (int)(35.5 * FRatioX) && C.Width < (int)(39.5 * FRatioX)) { C.Width = (int)(37.5 * FRatioX); }
                        if (C.Height > (int)(47 * FRatioY) && C.Height < (int)(53 * FRatioY)) { C.Height = (int)(50 * FRatioY); }
                        if (C.Width > (int)(37.5 * FRatioX)) { C.Width -= (int)(3 * FRatioX); }
                        if (C.Height > (int)(50 * FRatioY)) { C.Height -= (int)(4 * FRatioY); }

                        targetTop = pnlImages.Height / 2 - C.Height / 2;
                        // Right neighbours, in the same example, start with the first at 78 + 37 +
                        // 2 + 0 = 117, and each further one sits 39 to the right.
                        targetLeft = pnlImages.Width / 2 + (int)(37.5 * FRatioX) +
                            (int)(stepsRight * 2 * FRatioX) +
                            (int)((stepsRight - 1) * 37.5 * FRatioX);
                    }

                    if (skinIndex == LevelCurrent)
                    {
                        // The chosen thumbnail grows by 3 wide and 4 high per tick up to 75 by 100
                        // (scaled), snapping when within 2 and 3. Its left edge targets the panel
                        // centre minus half its full width.
                        if (C.Width > (int)(73 * FRatioX) && C.Width < (int)(77 * FRatioX)) { C.Width = (int)(75 * FRatioX); }
                        if (C.Height > (int)(97 * FRatioY) && C.Height < (int)(103 * FRatioY)) { C.Height = (int)(100 * FRatioY); }
                        if (C.Width < (int)(75 * FRatioX)) { C.Width += (int)(3 * FRatioX); }
                        if (C.Height < (int)(100 * FRatioY)) { C.Height += (int)(4 * FRatioY); }

                        targetTop = pnlImages.Height / 2 - C.Height / 2;
                        targetLeft = pnlImages.Width / 2 - (int)(37.5 * FRatioX);
                    }

                    // The position snaps when within 4 pixels (scaled), and otherwise steps 4
                    // toward the target; the top is handled the same way.
                    if (C.Left > targetLeft - (int)(4 * FRatioX) && C.Left < targetLeft + (int)(4 * FRatioX)) { C.Left = targetLeft; }
                    if (C.Left > targetLeft) { C.Left -= (int)(4 * FRatioX); }
                    if (C.Left < targetLeft) { C.Left += (int)(4 * FRatioX); }

                    if (C.Top > targetTop - (int)(4 * FRatioY) && C.Top < targetTop + (int)(4 * FRatioY)) { C.Top = targetTop; }
                    if (C.Top > targetTop) { C.Top -= (int)(4 * FRatioY); }
                    if (C.Top < targetTop) { C.Top += (int)(4 * FRatioY); }
                }
            }
        }

        /// <summary>
        /// Previous skin, stopping at the first. The timer is re-enabled so the thumbnails slide to
        /// their new places.
        /// </summary>
        private void pictSkinLeft_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictSkinLeft.Image = Functions.SetPress(pictSkinLeft);

            if (LevelCurrent - 1 >= 1) { LevelCurrent--; }

            UpdatePreview();
            tmrResize.Enabled = true;
        }

        private void pictSkinLeft_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictSkinLeft, Images.LeftSkin);
        }

        /// <summary>
        /// Next skin, stopping at the last.
        /// </summary>
        private void pictSkinRight_MouseDown(object sender, MouseEventArgs e)
        {
            Functions.ClickVibrate();
            pictSkinRight.Image = Functions.SetPress(pictSkinRight);

            if (LevelCurrent + 1 <= LevelCount) { LevelCurrent++; }

            UpdatePreview();
            tmrResize.Enabled = true;
        }

        private void pictSkinRight_MouseUp(object sender, MouseEventArgs e)
        {
            Functions.LoadImage(ref pictSkinRight, Images.RightSkin);
        }

        /// <summary>
        /// Shows the chosen skin's folder name. When the folder has description.xml, it also shows
        /// the text of root children whose name attribute is createdby, contact or description, in
        /// document order, one per line. Every root child must be an element with a name attribute
        /// for these lookups to work.
        /// </summary>
        private void UpdatePreview()
        {
            lblPreview.Text = "";
            this.lblTitle.Text = LevelTags[LevelCurrent - 1];
            if (System.IO.File.Exists(Functions.StartupPath + "\\gfx\\" + LevelTags[LevelCurrent - 1] + "\\description.xml"))
            {
                XmlDocument xdoc = new XmlDocument();
                // With no resolver, external references in the file are not fetched.
                xdoc.XmlResolver = null;
                xdoc.Load(Functions.StartupPath + "\\gfx\\" + LevelTags[LevelCurrent - 1] + "\\description.xml");
                XmlElement root = xdoc.DocumentElement;
                XmlNodeList dTags = root.ChildNodes;
                foreach (XmlNode tmpNode in dTags)
                {
                    // A literal backslash-r-backslash-n in the text becomes a real line break, so
                    // one entry can span several lines.
                    if (tmpNode.Attributes["name"].InnerText == "createdby")
                    {
                        lblPreview.Text += tmpNode.InnerText.Replace("\\r\\n", "\r\n") + "\r\n";
                    }
                    if (tmpNode.Attributes["name"].InnerText == "contact")
                    {
                        lblPreview.Text += tmpNode.InnerText.Replace("\\r\\n", "\r\n") + "\r\n";
                    }
                    if (tmpNode.Attributes["name"].InnerText == "description")
                    {
                        lblPreview.Text += tmpNode.InnerText.Replace("\\r\\n", "\r\n") + "\r\n";
                    }
                }
            }
        }

        /// <summary>
        /// Selects the skin number stored in the tapped thumbnail's Tag and restarts the slide.
        /// </summary>
        private void PreviewPics_Click(object sender, EventArgs e)
        {
            Functions.ClickVibrate();
            PictureBox thumb = (PictureBox)sender;

            LevelCurrent = Convert.ToInt32(Convert.ToString(thumb.Tag));
            UpdatePreview();
            tmrResize.Enabled = true;
        }

        /// <summary>
        /// Restarts the thumbnail animation whenever the form gets focus again.
        /// </summary>
        private void frmOptions_GotFocus(object sender, EventArgs e)
        {
            tmrResize.Enabled = true;
        }

        /// <summary>
        /// Stores the main form. It must be called before this form closes.
        /// </summary>
        public void MyMother(frmStopWatch frmMother)
        {
            StartMother = frmMother;
        }

        /// <summary>
        /// Registers application keys 1 to 6 with this form, so their presses arrive as key events
        /// for frmOptions_KeyUp. An exception stops registration at that key and is ignored.
        /// </summary>
        private void HBConfig()
        {
            try
            {
                hwb[1] = new HardwareButton();
                hwb[1].AssociatedControl = this;
                hwb[1].HardwareKey = HardwareKeys.ApplicationKey1;
                hwb[2] = new HardwareButton();
                hwb[2].AssociatedControl = this;
                hwb[2].HardwareKey = HardwareKeys.ApplicationKey2;
                hwb[3] = new HardwareButton();
                hwb[3].AssociatedControl = this;
                hwb[3].HardwareKey = HardwareKeys.ApplicationKey3;
                hwb[4] = new HardwareButton();
                hwb[4].AssociatedControl = this;
                hwb[4].HardwareKey = HardwareKeys.ApplicationKey4;
                hwb[5] = new HardwareButton();
                hwb[5].AssociatedControl = this;
                hwb[5].HardwareKey = HardwareKeys.ApplicationKey5;
                hwb[6] = new HardwareButton();
                hwb[6].AssociatedControl = this;
                hwb[6].HardwareKey = HardwareKeys.ApplicationKey6;
            }
            catch
            {
            }
        }

        private void chkBacklightOffAfterKeyPress_CheckStateChanged(object sender, EventArgs e)
        {
            if (chkBacklightOffAfterKeyPress.Checked == true)
            {
                pictBacklightOffAfterKeyPressFalse.Visible = false;
                pictBacklightOffAfterKeyPressTrue.Visible = true;
            }
            else
            {
                pictBacklightOffAfterKeyPressTrue.Visible = false;
                pictBacklightOffAfterKeyPressFalse.Visible = true;
            }
        }

        /// <summary>
        /// Flips the backlight-after-key-press setting. Unlike the other toggles, it gives no
        /// vibration.
        /// </summary>
        private void CheckBacklightOffAfterKeyPress()
        {
            if (chkBacklightOffAfterKeyPress.Checked == true)
            {
                chkBacklightOffAfterKeyPress.Checked = false;
            }
            else
            {
                chkBacklightOffAfterKeyPress.Checked = true;
            }
        }

        private void pictBacklightOffAfterKeyPressFalse_Click(object sender, EventArgs e)
        {
            CheckBacklightOffAfterKeyPress();
        }

        private void pictBacklightOffAfterKeyPressTrue_Click(object sender, EventArgs e)
        {
            CheckBacklightOffAfterKeyPress();
        }

        private void lblBacklightOffAfterKeyPress_Click(object sender, EventArgs e)
        {
            CheckBacklightOffAfterKeyPress();
        }

        /// <summary>
        /// The first tap waits for a key and shows btnAssign. A second tap before any key cancels
        /// and shows btnString, which SaveOptions stores as no key, clearing any earlier
        /// assignment.
        /// </summary>
        private void lblButtonBacklight_Click(object sender, EventArgs e)
        {
            if (btnBacklight == false)
            {
                btnBacklight = true;
                lblButtonBacklight.Text = btnAssign;
            }
            else
            {
                btnBacklight = false;
                lblButtonBacklight.Text = btnString;
            }
        }

        /// <summary>
        /// The caption label forwards to the same toggle as the key label below it.
        /// </summary>
        private void lblBacklightOnOff_Click(object sender, EventArgs e)
        {
            lblButtonBacklight_Click(new System.Object(), new System.EventArgs());
        }

        private void lblButtonStartStop_Click(object sender, EventArgs e)
        {
            if (btnStartStop == false)
            {
                btnStartStop = true;
                lblButtonStartStop.Text = btnAssign;
            }
            else
            {
                btnStartStop = false;
                lblButtonStartStop.Text = btnString;
            }
        }

        private void lblStartStop_Click(object sender, EventArgs e)
        {
            lblButtonStartStop_Click(new System.Object(), new System.EventArgs());
        }

        private void lblButtonSplit_Click(object sender, EventArgs e)
        {
            if (btnSplit == false)
            {
                btnSplit = true;
                lblButtonSplit.Text = btnAssign;
            }
            else
            {
                btnSplit = false;
                lblButtonSplit.Text = btnString;
            }
        }

        private void lblSplit_Click(object sender, EventArgs e)
        {
            lblButtonSplit_Click(new System.Object(), new System.EventArgs());
        }

        /// <summary>
        /// Index 5 is the Hardware buttons tab in the order the tabs are added; opening it moves
        /// focus to the OK picture.
        /// </summary>
        private void tabPages_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.tabPages.SelectedIndex == 5)
            {
                // bt panel
                this.pictOK.Focus();
            }
        }

        /// <summary>
        /// Creates the shared BluetoothRadio if needed, switches the radio on, and lists the paired
        /// devices, keeping names in cmbBluetooth and addresses in BTAddresses at matching indexes.
        /// The saved device is selected when its address and name both match, otherwise the first
        /// device. With none paired, a message is shown and the list stays empty.
        /// </summary>
        private void btnBluetooth_Click(object sender, EventArgs e)
        {
            btnBluetooth.Enabled = false;
            btnBluetooth.Text = "Refreshing...";

            cmbBluetooth.Items.Clear();
            BTAddresses.Clear();

            // The radio object is kept in Variables.BT, where later refreshes and the
            // constructor's check find it.
            if (Variables.BT == null)
            {
                Variables.BT = new BluetoothRadio();
            }

            // Any mode other than On is switched to On before the paired devices are read.
            if (Variables.BT.BluetoothRadioMode != BluetoothRadioMode.On)
            {
                Variables.BT.BluetoothRadioMode = BluetoothRadioMode.On;
            }

            int deviceCount = 0;
            int savedIndex = -1;
            foreach (BluetoothDevice B in Variables.BT.PairedDevices)
            {
                deviceCount++;
                // BitConverter.ToString gives dash-separated hex pairs, so bytes 0x0A and 0x1B
                // give 0A-1B. Variables.BTAddress is saved from this list, so it has the same
                // form.
                BTAddresses.Add(BitConverter.ToString(B.Address));
                cmbBluetooth.Items.Add(B.Name);

                // Both address and name must match, so a device whose name changed falls back to
                // the first entry.
                if (Variables.BTAddress == BitConverter.ToString(B.Address) && Variables.BTName == B.Name)
                {
                    savedIndex = deviceCount - 1;
                }

            }

            // Exactly one of the three branches runs, because deviceCount is either zero or
            // positive.
            if (deviceCount > 0 && savedIndex == -1)
            {
                cmbBluetooth.SelectedIndex = 0;
            }
            else if (deviceCount > 0 && savedIndex > -1)
            {
                cmbBluetooth.SelectedIndex = savedIndex;
            }
            else if (deviceCount < 1)
            {
                MessageBox.Show("No paired devices found!", "G-Watch");
            }

            btnBluetooth.Text = "Refresh list";
            btnBluetooth.Enabled = true;

        }
 
    }
}
