/*
 * Collects static helpers that drive device power and the backlight through coredll calls, scale
 * and recolour WinForms controls for the screen, format times, speeds, distances and byte counts,
 * and persist settings. LoadOptions reads settings.xml into the shared Variables class, may start
 * the GPS object and a Bluetooth radio, and then calls LoadColors for the chosen skin. SaveOptions
 * writes the same element names back. LoadImages fills the shared Images fields and the PressedBmp
 * and DisabledBmp arrays from the skin folders, making darkened copies through PressedImage and
 * DoAlpha where no file exists. SetPress and SetDisable later pick from those caches using a
 * control's tag. Image paths are built from Variables.Skin and Variables.Language, so LoadOptions
 * has to run first for the saved skin to take effect.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.WindowsMobile.SharedSource.Bluetooth;
using GWatch.IO.Serial.GPS;
using Microsoft.Win32;

namespace GWatch
{
    /// <summary>
    /// Class Functions
    /// 
    /// Contains generic functions, usually static.
    /// 
    /// </summary>
    public class Functions
    {
        /// <summary>
        /// Definitions for Power Management
        /// </summary>

        public enum CEDevicePowerState
        {
            /// <summary>
            /// Windows CE device power states run from D0, full on, to D4, off. ForcePower requests
            /// D0 for the backlight.
            /// </summary>
            D0 = 0,
            D1 = 1,
            D2 = 2,
            D3 = 3,
            D4 = 4
        }

        /// <summary>
        /// Passed as the deviceFlags argument of SetPowerRequirement, marking the device argument
        /// as a device name string such as "BKL1:".
        /// </summary>
        public const uint POWER_NAME = 1;

        /// <summary>
        /// Message codes for PowerPolicyNotify. No method in this class sends any of them.
        /// </summary>
        public const int PPN_REEVALUATESTATE = 1;
        public const int PPN_POWERCHANGE = 2;        
        public const int PPN_UNATTENDEDMODE = 3;
        public const int PPN_SUSPENDKEYPRESSED = 4;
        public const int PPN_POWERBUTTONPRESSED = 4;
        public const int PPN_SUSPENDKEYRELEASED = 5;
        public const int PPN_APPBUTTONPRESSED = 6; 

        /// <summary>
        /// Bit flags for SetSystemPowerState. ForcePower passes POWER_STATE_ON and ForceSuspend
        /// passes POWER_STATE_IDLE, both with POWER_FORCE as the options argument.
        /// </summary>
        public const int POWER_STATE_ON       = 0x00010000;
        public const int POWER_STATE_IDLE     = 0x00100000;
        public const int POWER_STATE_OFF      = 0x00020000;
        public const int POWER_STATE_SUSPEND  = 0x00200000;
        public const int POWER_FORCE          = 0x00001000;
        public const int POWER_STATE_RESET    = 0x00800000;

        /// <summary>
        /// SetPowerRequirement returns a handle that must be handed back to
        /// ReleasePowerRequirement. This class keeps that handle in Variables.PowerManagement.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "SetPowerRequirement", SetLastError = true)]
        public static extern IntPtr SetPowerRequirement(string device, CEDevicePowerState ceDevicePowerState, uint deviceFlags, IntPtr systemState, ulong stateFlags);
        [DllImport("coredll.dll", EntryPoint = "ReleasePowerRequirement", SetLastError = true)]
        public static extern int ReleasePowerRequirement(IntPtr handle);
        [DllImport("coredll.dll", EntryPoint = "SystemIdleTimerReset", SetLastError = true)]
        public static extern void SystemIdleTimerReset();
        [DllImport("coredll.dll", EntryPoint = "PowerPolicyNotify", SetLastError = true)]
        public static extern bool PowerPolicyNotify(int dwMessage, bool dwData);
        [DllImport("coredll.dll", EntryPoint = "SetSystemPowerState", SetLastError = true)]
        public static extern int SetSystemPowerState(string psState, int StateFlags, int Options);
        /// <summary>
        /// Binds the managed name GetSystemPowerStatus to the native GetSystemPowerStatusEx2. The
        /// native call returns nonzero on success, and the length argument must equal the marshaled
        /// size of PowerStatus.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "GetSystemPowerStatusEx2", SetLastError = true)]
        private static extern int GetSystemPowerStatus(ref PowerStatus powerStatus, int length, bool update);

        /// <summary>
        /// Backed by byte to match the one-byte field at the start of the native status structure.
        /// 255 is the value for unknown.
        /// </summary>
        public enum ACLineStatus : byte
        {
            Offline = 0,
            Online = 1,
            Unknown = 255
        }
        /// <summary>
        /// Passed by reference to the native call, so the order and types of the fields must stay
        /// exactly as they are. Inserting, removing or resizing a field would shift every later
        /// offset and change Marshal.SizeOf, which is sent as the length.
        /// </summary>
        public struct PowerStatus
        {
            public Functions.ACLineStatus ACLineStatus;
            public byte BatteryFlag;
            public byte BatteryLifePercent;
            public byte Reserved1;
            public int BatteryLifeTime;
            public int BatteryFullLifeTime;
            public byte Reserved2;
            public byte BackupBatteryFlag;
            public byte BackupBatteryLifePercent;
            public byte Reserved3;
            public int BackupBatteryLifeTime;
            public int BackupBatteryFullLifeTime;
            public int BatteryVoltage;
            public int BatteryCurrent;
            public int BatteryAverageCurrent;
            public int BatteryAverageInterval;
            public int BatterymAHourConsumed;
            public int BatteryTemperature;
            public int BackupBatteryVoltage;
            public byte BatteryChemistry;
        }
        /// <summary>
        /// Methods for Force Power
        /// </summary>
        /// <returns></returns>
        public static int ForcePower()
        {
            // Marks the display as on in shared state, then forces the system into the on state.
            // The native result is returned unchanged.
            Variables.IsDisplayOff = false;
            int ret = SetSystemPowerState(null, POWER_STATE_ON, POWER_FORCE);
            //backlight always on yes/no?
            if (Variables.AlwaysOn)
            {
                // With AlwaysOn set, this requests D0 for the backlight device so it stays lit.
                // The handle stored here is the one ForceSuspend releases.
                Variables.PowerManagement = SetPowerRequirement("BKL1:", CEDevicePowerState.D0, POWER_NAME, IntPtr.Zero, 0);
            }
            return ret;
        }
        public static int ForceSuspend()
        {
            // The backlight requirement is released before the idle request, so the device is no
            // longer held at D0. Zeroing the handle stops a second ForceSuspend from releasing it
            // again, and lets IntPtr.Zero mean that no requirement is held.
            Variables.IsDisplayOff = true;
            if (Variables.PowerManagement != IntPtr.Zero)
            {
                ReleasePowerRequirement(Variables.PowerManagement);
                Variables.PowerManagement = IntPtr.Zero;
            }
            // Forces the idle state and returns the native result.
            return SetSystemPowerState(null, POWER_STATE_IDLE, POWER_FORCE);
        }

        /// <summary>
        /// return the current startup path from where gwatch.exe was executed as a string
        /// </summary>
        /// <returns></returns>
        public static string StartupPath
        {
            get
            {

                // Location is the file path of the calling assembly, and GetDirectoryName
                // strips the executable name. Every settings, skin and image path below is built
                // from this value.
                return Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
            }
        }

        /// <summary>
        /// get correct font size
        /// </summary>
        /// <param name="Orig"></param>
        /// <returns></returns>
        public static double GetFontSize(double Orig)
        {
            // Fonts shrink only on square screens, where height equals width, and only for the
            // exact sizes 28, 20, 16, 11, 10 and 9, which map to 24, 16, 14, 8, 9 and 8. Any other
            // size, or any non-square screen, returns Orig unchanged. For example, an 11 pt label
            // on a 240 by 240 screen gets 8, while 10.5 passes through because the comparisons are
            // exact.
            double ret = Orig;
            if (Orig == 28)
                if (Screen.PrimaryScreen.Bounds.Height == Screen.PrimaryScreen.Bounds.Width)
                    ret = 24;
            if (Orig == 16)
                if (Screen.PrimaryScreen.Bounds.Height == Screen.PrimaryScreen.Bounds.Width)
                    ret = 14;
            if (Orig == 20)
                if (Screen.PrimaryScreen.Bounds.Height == Screen.PrimaryScreen.Bounds.Width)
                    ret = 16;
            if (Orig == 11 || Orig == 9)
                if (Screen.PrimaryScreen.Bounds.Height == Screen.PrimaryScreen.Bounds.Width)
                    ret = 8;
            if (Orig == 10)
                if (Screen.PrimaryScreen.Bounds.Height == Screen.PrimaryScreen.Bounds.Width)
                    ret = 9;
            return ret;
        }
        /// <summary>
        /// resize all controls including child
        /// </summary>
        /// <param name="control"></param>
        public static void ResizeAll(Control control)
        {
            // Walks the control tree depth first, scaling each child by Variables.ScreenRatioX and
            // ScreenRatioY before recursing into it. Nested positions are relative to their
            // parent, so each level scaled by the same factors keeps the layout's proportions.
            // Children that are Forms are not scaled, but their own children still are.
            foreach (Control c in control.Controls)
            {
                if (!(c is Form))
                {
                    // Labels and link labels get 0.5 added before conversion, which rounds them
                    // up. Convert.ToInt32 rounds halves to even, so a width of 10 at ratio 1.25
                    // gives 12.5, which becomes 12 for most controls but 13.0, so 13, for a label.
                    double labelRoundUp = 0;
                    if (c is Label || c is LinkLabel)
                        labelRoundUp = 0.5;

                    c.Width = Convert.ToInt32(c.Width * Variables.ScreenRatioX + labelRoundUp);
                    c.Height = Convert.ToInt32(c.Height * Variables.ScreenRatioY + labelRoundUp);
                    c.Left = Convert.ToInt32(c.Left * Variables.ScreenRatioX + labelRoundUp);
                    c.Top = Convert.ToInt32(c.Top * Variables.ScreenRatioY + labelRoundUp);

                    // After scaling, a TabControl's height is overridden with the full screen
                    // height.
                    if (c is TabControl)
                        c.Height = Screen.PrimaryScreen.Bounds.Height;

                    // The font is replaced by a new generic sans-serif font at the size from
                    // GetFontSize, keeping only the style. The control's original font family is
                    // not kept.
                    if (c is Label || c is LinkLabel || c is ComboBox)
                    {
                        if (c.Font != null && c.Font.Size > 0)
                        {
                            double size = GetFontSize(c.Font.Size);
                            Font f = new Font(FontFamily.GenericSansSerif, (float)size, c.Font.Style);
                            c.Font = f;
                        }
                    }
                }

                ResizeAll(c);
            }
        }

        /// <summary>
        /// Return a formatted time string
        /// </summary>
        /// <param name="ms"></param>
        /// <returns></returns>
        public static string FormatTime(int ms)
        {
            // Splits ms into hours, minutes, seconds and leftover milliseconds by repeated
            // subtraction. From one hour up the result is hh:mm:ss and the milliseconds are
            // dropped; below one hour it is mm:ss.fff. For example, 3723456 gives 1 h, the
            // remaining 123456 gives 2 min, and 3456 gives 3 s with 456 ms left, returned as
            // "01:02:03". 83456 gives "01:23.456".
            int hours = 0,
                minutes = 0,
                seconds = 0;

            if (ms >= 3600 * 1000)
            {
                hours = (int)(ms / 3600000.0);
                ms = ms - hours * 3600000;
            }
            if (ms >= 60 * 1000)
            {
                minutes = (int)(ms / 60000.0);
                ms = ms - minutes * 60000;
            }

            if (ms >= 1000)
            {
                seconds = (int)(ms / 1000.0);
                ms = ms - seconds * 1000;
            }

            if (hours > 0)
                return hours.ToString("D2") + ":" + minutes.ToString("D2") + ":" + seconds.ToString("D2");
            else
                return minutes.ToString("D2") + ":" + seconds.ToString("D2") + "." + ms.ToString("D3");
        }

        public static string FormatCountdownTime(ulong s)
        {
            // Always returns hh:mm:ss on whole seconds. For example, 3725 gives 1 h, then 125
            // leaves 2 min and 5 s, so "01:02:05". D2 is only a minimum width, so 100 hours or
            // more show three digits.
            ulong hours = 0,
                minutes = 0;
            
            if (s >= 3600)
            {
                hours = (ulong)(s / 3600.0);
                s = s - hours * 3600;
            }

            if (s >= 60)
            {
                minutes = (ulong)(s / 60.0);
                s = s - minutes * 60;
            }

            return hours.ToString("D2") + ":" + minutes.ToString("D2") + ":" + s.ToString("D2");
        }

        /// <summary>
        /// Format the speed according to your settings
        /// </summary>
        /// <param name="distinm"></param>
        /// <param name="timeinsec"></param>
        /// <returns></returns>
        public static string FormatSpeed(double distinm, double timeinsec)
        {
            double ret;
            // The metric branch divides kilometres by hours. For example, 5000 m over 1800 s is 5
            // / 0.5 = 10, shown as "10.00 km/h"; "F" uses the current culture's default number of
            // decimals. A speed of exactly zero returns an empty string instead of "0.00".
            if (Variables.MetricUnits == true)
            {
                ret = distinm / 1000 / (timeinsec / 3600);
                if (ret == 0)
                    return "";
                return ret.ToString("F") + " km/h";
            }
            // Misc.MetersToMiles works in decimal, so the distance goes through decimal and back
            // to double before the same per-hour division.
            distinm = Convert.ToDouble(Misc.MetersToMiles(Convert.ToDecimal(distinm)));
            ret = distinm / (timeinsec / 3600);
            if (ret == 0)
                return "";

            return ret.ToString("F") + " mph";
        }

        /// <summary>
        /// Calculate the speed according to your settings
        /// </summary>
        /// <param name="distinm"></param>
        /// <param name="timeinsec"></param>
        /// <returns></returns>
        public static double CalcSpeed(double distinm, double timeinsec)
        {
            // Same arithmetic as FormatSpeed, but it returns the raw number, including zero, with
            // the unit chosen by Variables.MetricUnits.
            if (Variables.MetricUnits == true)
            {
                return distinm / 1000 / (timeinsec / 3600);
            }
            distinm = Convert.ToDouble(Misc.MetersToMiles(Convert.ToDecimal(distinm)));
            return distinm / (timeinsec / 3600);
        }

        /// <summary>
        /// Calculate the speed based on supplied units
        /// </summary>
        /// <param name="distinm"></param>
        /// <param name="timeinsec"></param>
        /// <param name="metric"></param>
        /// <returns></returns>
        public static double CalcSpeed(double distinm, double timeinsec, bool metric)
        {
            // Picks the unit from the argument instead of Variables.MetricUnits, so a caller can
            // get either unit whatever the current setting.
            if (metric)
            {
                return distinm / 1000 / (timeinsec / 3600);
            }
            distinm = Convert.ToDouble(Misc.MetersToMiles(Convert.ToDecimal(distinm)));
            return distinm / (timeinsec / 3600);
        }

        /// <summary>
        /// Format the distance according to your settings
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static string FormatDistance(decimal d)
        {
            // The metric branch shows metres below 1000 and kilometres from 1000 up. For example,
            // 800 gives "800.00 m" and 1500 gives "1.50 km". A zero value returns an empty string.
            decimal ld = d;
            string postfix;
            if (Variables.MetricUnits == true)
            {
                postfix = " m";
                if (d >= 1000)
                {
                    ld = d / 1000;
                    postfix = " km";
                }
                if (ld == 0)
                    return "";

                return ld.ToString("F") + postfix;
            }

            // The imperial branch converts metres to feet first and switches to miles at 5280
            // feet. The unit threshold is therefore tested on the converted value, not on the
            // metres passed in.
            postfix = " ft";
            d = Misc.MetersToFeet(d);
            ld = d;
            if (d >= 5280)
            {
                ld = d / 5280;
                postfix = " mi";
            }
            if (ld == 0)
                return "";

            return ld.ToString("F") + postfix;
        }

        /// <summary>
        /// Format the altitude according to your settings
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static string FormatAltitude(decimal d)
        {
            // Uses the same unit switching as FormatDistance but rounds to the nearest whole
            // number, halves up: for example 1500 m gives 1.5 + 0.5 = 2.0, shown as "2 km".
            // Values from 1 km up therefore lose all precision below the kilometre.
            decimal ld = d;
            string postfix;
            if (Variables.MetricUnits == true)
            {
                postfix = " m";
                if (d >= 1000)
                {
                    ld = d / 1000;
                    postfix = " km";
                }
                if (ld == 0)
                    return "";

                return Convert.ToString(Convert.ToInt32(Math.Floor(ld + 0.5m))) + postfix;
            }

            postfix = " ft";
            d = Misc.MetersToFeet(d);
            ld = d;
            if (d >= 5280)
            {
                ld = d / 5280;
                postfix = " mi";
            }
            if (ld == 0)
                return "";

            // Imperial values are rounded the same way, on feet or miles. For example, 6000 ft
            // becomes 6000 / 5280, about 1.136, and adding 0.5 then flooring gives "1 mi".
            return Convert.ToString(Convert.ToInt32(Math.Floor(ld + 0.5m))) + postfix;
        }
        public static void SetColor(ref Label l)
        {
            // Applies the colours that LoadColors stored in Variables.
            l.ForeColor = Variables.FGColor;
            l.BackColor = Variables.BGColor;
        }
        public static void SetColor(ref LinkLabel l)
        {
            // The desktop framework draws links in LinkColor, not ForeColor.
            l.LinkColor = Variables.FGColor;
            l.ForeColor = Variables.FGColor;
            l.BackColor = Variables.BGColor;
        }
        /// <summary>
        /// Save the options into settings.xml
        /// </summary>
        public static void SaveOptions()
        {
            // Writes settings.xml next to the executable, replacing any existing file, as one
            // GWatch root with one child element per setting. Booleans and numbers go through
            // Convert.ToString, giving text such as "True" or "4800", which LoadOptions turns back
            // with Convert.ToBoolean and Convert.ToInt32. The element names must stay in step with
            // the name checks in LoadOptions.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = ("   ");
            settings.ConformanceLevel = ConformanceLevel.Auto;
            XmlWriter writer = XmlWriter.Create(StartupPath + "\\settings.xml", settings);
            writer.WriteStartElement("GWatch");
            writer.WriteElementString("GPS", Convert.ToString(Variables.GPSOn));
            writer.WriteElementString("COMPort", Variables.COMPort);
            writer.WriteElementString("Baudrate", Convert.ToString(Variables.Baudrate));
            writer.WriteElementString("MetricUnits", Convert.ToString(Variables.MetricUnits));

            writer.WriteElementString("AutoSplit", Convert.ToString(Variables.AutoSplitInt));
            writer.WriteElementString("AutoSplitUnit", Convert.ToString(Variables.AutoSplitUnit));

            writer.WriteElementString("CountdownSound", Variables.CSound);

            writer.WriteElementString("CountdownVibrate", Convert.ToString(Variables.CVibrate));
            writer.WriteElementString("AlternativePlayback", Convert.ToString(Variables.AlternativePlayback));

            writer.WriteElementString("AlwaysOn", Convert.ToString(Variables.AlwaysOn));
            writer.WriteElementString("LapTime", Convert.ToString(Variables.LapTime));
            writer.WriteElementString("GPSDriver", Convert.ToString(Variables.GPSDriver));
            writer.WriteElementString("VibrateOnClick", Convert.ToString(Variables.VibrateOnClick));

            writer.WriteElementString("LastFolder", Variables.LastFolder);
            writer.WriteElementString("Skin", Variables.Skin);
            writer.WriteElementString("Language", Variables.Language);
            writer.WriteElementString("BacklightOffAfterKeyPress", Convert.ToString(Variables.BacklightOffAfterKeyPress));

            writer.WriteElementString("ButtonStartStop", Variables.ButtonStartStop);
            writer.WriteElementString("ButtonSplit", Variables.ButtonSplit);
            writer.WriteElementString("ButtonBacklight", Variables.ButtonBacklight);

            writer.WriteElementString("BTAddress", Variables.BTAddress);
            writer.WriteElementString("BTName", Variables.BTName);

            // Closing the writer ends the root element's output and flushes the buffered content
            // to the file.
            writer.WriteEndElement();
            writer.Close();
        }

        public static void LoadOptions()
        {
            // When settings.xml is missing, the method does nothing at all: Variables keeps its
            // defaults, and LoadColors is not called from here.
            if (File.Exists(StartupPath + "\\settings.xml"))
            {
                XmlTextReader reader = new XmlTextReader(StartupPath + "\\settings.xml");
                // With no resolver, any DTD or external entity the file references is not fetched.
                reader.XmlResolver = null;
                // Every node is visited and matched by name, and ReadString returns the matching
                // element's text. A setting absent from the file leaves its Variables field
                // unchanged. A numeric or boolean element whose text does not parse throws a
                // FormatException out of this method.
                while (reader.Read())
                {
                    if (reader.Name == "GPS")
                        Variables.GPSOn = Convert.ToBoolean(reader.ReadString());
                    if (reader.Name == "GPSDriver")
                        Variables.GPSDriver = Convert.ToInt32(reader.ReadString());

                    if (reader.Name == "COMPort")
                        Variables.COMPort = reader.ReadString();
                    if (reader.Name == "Baudrate")
                        Variables.Baudrate = Convert.ToInt32(reader.ReadString());
                    if (reader.Name == "MetricUnits")
                        Variables.MetricUnits = Convert.ToBoolean(reader.ReadString());

                    if (reader.Name == "AutoSplit")
                        Variables.AutoSplitInt = Convert.ToInt32(reader.ReadString());
                    if (reader.Name == "AutoSplitUnit")
                        Variables.AutoSplitUnit = Convert.ToInt32(reader.ReadString());

                    if (reader.Name == "CountdownSound")
                        Variables.CSound = reader.ReadString();

                    if (reader.Name == "CountdownVibrate")
                        Variables.CVibrate = Convert.ToBoolean(reader.ReadString());
                    if (reader.Name == "AlternativePlayback")
                        Variables.AlternativePlayback = Convert.ToBoolean(reader.ReadString());

                    if (reader.Name == "LapTime")
                        Variables.LapTime = Convert.ToBoolean(reader.ReadString());
                    if (reader.Name == "AlwaysOn")
                        Variables.AlwaysOn = Convert.ToBoolean(reader.ReadString());

                    if (reader.Name == "VibrateOnClick")
                        Variables.VibrateOnClick = Convert.ToBoolean(reader.ReadString());
                    if (reader.Name == "LastFolder")
                        Variables.LastFolder = reader.ReadString();
                    if (reader.Name == "Skin")
                        Variables.Skin = reader.ReadString();
                    if (reader.Name == "Language")
                        Variables.Language = reader.ReadString();
                    if (reader.Name == "BacklightOffAfterKeyPress")
                        Variables.BacklightOffAfterKeyPress = Convert.ToBoolean(reader.ReadString());

                    if (reader.Name == "ButtonStartStop")
                        Variables.ButtonStartStop = reader.ReadString();
                    if (reader.Name == "ButtonSplit")
                        Variables.ButtonSplit = reader.ReadString();
                    if (reader.Name == "ButtonBacklight")
                        Variables.ButtonBacklight = reader.ReadString();

                    if (reader.Name == "BTAddress")
                        Variables.BTAddress = reader.ReadString();
                    if (reader.Name == "BTName")
                        Variables.BTName = reader.ReadString();

                }
                reader.Close();

                // When GPS is on, a new MyGPS receives the baud rate both as an enum and as an
                // int, the COM port and the Bluetooth address and name. All of these are set
                // before Start, so every connection setting is in place when it starts.
                if (Variables.GPSOn)
                {
                    Variables.gps = new MyGPS();
                    Variables.gps.BaudRate = FormatBaudrates(Variables.Baudrate);
                    Variables.gps.BaudRateInt = Variables.Baudrate;
                    Variables.gps.ComPort = Variables.COMPort;

                    Variables.gps.BTAddress = Variables.BTAddress;
                    Variables.gps.BTName = Variables.BTName;

                    Variables.gps.Start();



                }


                // A BluetoothRadio is created only when GPSDriver is 3 and none exists yet, so
                // repeated calls reuse the first one. The radio is switched on only when GPS is
                // enabled, and this method never switches it off.
                if (Variables.GPSDriver == 3 && Variables.BT == null)
                {
                    Variables.BT = new BluetoothRadio();
                    if (Variables.GPSOn)
                        Variables.BT.BluetoothRadioMode = BluetoothRadioMode.On;
                }

                // Skin colours are loaded last, once Variables.Skin has been read from the file.
                LoadColors();
            }
        }
        public static void LoadColors()
        {
            // Reads the selected skin's own settings.xml. If that file is missing, BGColor and
            // FGColor keep their current values.
            if (File.Exists(StartupPath + "\\gfx\\" + Variables.Skin + "\\settings.xml"))
            {
                XmlTextReader reader = new XmlTextReader(StartupPath + "\\gfx\\" + Variables.Skin + "\\settings.xml");
                reader.XmlResolver = null;
                // These defaults stand in for any colour channel the file leaves out. Every
                // channel must end up between 0 and 255, or Color.FromArgb throws an
                // ArgumentException.
                int BR = 41,
                    BG = 48,
                    BB = 41,
                    FR = 247,
                    FG = 247,
                    FB = 247;
                while (reader.Read())
                {
                    if (reader.Name == "BackgroundRed")
                        BR = Convert.ToInt32(reader.ReadString());
                    if (reader.Name == "BackgroundGreen")
                        BG = Convert.ToInt32(reader.ReadString());
                    if (reader.Name == "BackgroundBlue")
                        BB = Convert.ToInt32(reader.ReadString());

                    if (reader.Name == "ForegroundRed")
                        FR = Convert.ToInt32(reader.ReadString());
                    if (reader.Name == "ForegroundGreen")
                        FG = Convert.ToInt32(reader.ReadString());
                    if (reader.Name == "ForegroundBlue")
                        FB = Convert.ToInt32(reader.ReadString());
                }
                reader.Close();


                // The colours are built only after the whole file has been read, so the channels
                // can appear in any order.
                Variables.BGColor = Color.FromArgb(BR, BG, BB);
                Variables.FGColor = Color.FromArgb(FR, FG, FB);
            }

        }
        /// <summary>
        /// Maps exact integer rates to the serial enum. Any other value, such as 14400, falls back
        /// to CBR_4800, while LoadOptions still stores the unmapped int in BaudRateInt.
        /// </summary>
        public static GWatch.IO.Serial.BaudRates FormatBaudrates(int b)
        {
            if (b == 1200)
                return GWatch.IO.Serial.BaudRates.CBR_1200;
            if (b == 2400)
                return GWatch.IO.Serial.BaudRates.CBR_2400;
            if (b == 4800)
                return GWatch.IO.Serial.BaudRates.CBR_4800;
            if (b == 9600)
                return GWatch.IO.Serial.BaudRates.CBR_9600;
            if (b == 19200)
                return GWatch.IO.Serial.BaudRates.CBR_19200;
            if (b == 38400)
                return GWatch.IO.Serial.BaudRates.CBR_38400;
            if (b == 57600)
                return GWatch.IO.Serial.BaudRates.CBR_57600;
            if (b == 115200)
                return GWatch.IO.Serial.BaudRates.CBR_115200;

            return GWatch.IO.Serial.BaudRates.CBR_4800;
        }

        /// <summary>
        /// Load an image into a Picturebox
        /// </summary>
        /// <param name="pic"></param>
        /// <param name="bmp"></param>
        public static void LoadImage(ref PictureBox pic, Bitmap bmp)
        {
            // A null bitmap leaves the current image in place. The Image property is assigned only
            // when the reference differs from the one already shown.
            if (bmp != null)
            {
                if (pic.Image != bmp)
                    pic.Image = bmp;
            }
        }
        /// <summary>
        /// Load an image from a skin folder
        /// </summary>
        /// <param name="bmp"></param>
        /// <param name="imageFile"></param>
        /// <param name="Tag"></param>
        public static void LoadImage(ref Bitmap bmp, string imageFile, int Tag)
        {
            string fName;

            // Lookup order is the skin's language folder, then the skin root. If neither holds the
            // file, bmp keeps its previous value. Bitmap hands its path to GDI+ unmapped, so the
            // separators are turned into the system's own.
            fName = StartupPath + "\\gfx\\" + Variables.Skin + "\\" + Variables.Language + "\\" + imageFile;
            if (File.Exists(fName))
            {
                bmp = new Bitmap(fName.Replace('\\', Path.DirectorySeparatorChar));
            }
            else
            {
                fName = StartupPath + "\\gfx\\" + Variables.Skin + "\\" + imageFile;
                if (File.Exists(fName))
                {
                    bmp = new Bitmap(fName.Replace('\\', Path.DirectorySeparatorChar));
                }
            }

            // A Tag above zero marks a button that has slots in PressedBmp and DisabledBmp, and it
            // must be within both arrays' bounds. The pressed and disabled lookups run only while
            // PressedBmp[Tag] is still null, so a later call with the same Tag reloads just the
            // normal image.
            if (Tag > 0 && Variables.PressedBmp[Tag] == null) // find pressed images
            {
                fName = StartupPath + "\\gfx\\" + Variables.Skin + "\\" + Variables.Language + "\\pressed\\" + imageFile;
                if (File.Exists(fName))
                {
                    Variables.PressedBmp[Tag] = new Bitmap(fName.Replace('\\', Path.DirectorySeparatorChar));
                }
                else
                {
                    fName = StartupPath + "\\gfx\\" + Variables.Skin + "\\pressed\\" + imageFile;
                    if (File.Exists(fName))
                    {
                        Variables.PressedBmp[Tag] = new Bitmap(fName.Replace('\\', Path.DirectorySeparatorChar));
                    }
                }

                if (Variables.PressedBmp[Tag] == null) // found nothing, create a pressed one yourself :-P
                {
                    // With no pressed file, a darkened copy of the normal image is generated. If
                    // bmp is null too, PressedImage returns null and the slot stays empty.
                    Variables.PressedBmp[Tag] = (Bitmap)PressedImage(bmp);
                }

                // disabled buttons are loaded from the disabled folder
                fName = StartupPath + "\\gfx\\" + Variables.Skin + "\\" + Variables.Language + "\\disabled\\" + imageFile;
                // Disabled images get no generated fallback here. If neither folder has one,
                // DisabledBmp[Tag] keeps its value and SetDisable builds a darkened copy on
                // demand.
                if (File.Exists(fName))
                {
                    Variables.DisabledBmp[Tag] = new Bitmap(fName.Replace('\\', Path.DirectorySeparatorChar));
                }
                else
                {
                    fName = StartupPath + "\\gfx\\" + Variables.Skin + "\\disabled\\" + imageFile;
                    if (File.Exists(fName))
                    {
                        Variables.DisabledBmp[Tag] = new Bitmap(fName.Replace('\\', Path.DirectorySeparatorChar));
                    }
                }
            }
            else // not an image of a button
            {
                // With a Tag of 0, only five files get a pressed variant, each in its own Images
                // field: split, reset, gps_on, gps_off and gps_wait. Unlike the button path, these
                // lookups run on every call, and a file found in either folder replaces the
                // earlier variant. A generated copy is made only when the field is still null.
                if (imageFile == "split.png")
                {
                    fName = StartupPath + "\\gfx\\" + Variables.Skin + "\\" + Variables.Language + "\\pressed\\" + imageFile;
                    if (File.Exists(fName))
                    {
                        Images.SplitP = new Bitmap(fName.Replace('\\', Path.DirectorySeparatorChar));
                    }
                    else
                    {
                        fName = StartupPath + "\\gfx\\" + Variables.Skin + "\\pressed\\" + imageFile;
                        if (File.Exists(fName))
                        {
                            Images.SplitP = new Bitmap(fName.Replace('\\', Path.DirectorySeparatorChar));
                        }
                    }

                    if (Images.SplitP == null) // found nothing, create a pressed one yourself :-P
                    {
                        Images.SplitP = (Bitmap)PressedImage(bmp);
                    }
                }
                // Same lookup order and fallback as split.png, stored in Images.ResetP.
                if (imageFile == "reset.png")
                {
                    fName = StartupPath + "\\gfx\\" + Variables.Skin + "\\" + Variables.Language + "\\pressed\\" + imageFile;
                    if (File.Exists(fName))
                    {
                        Images.ResetP = new Bitmap(fName.Replace('\\', Path.DirectorySeparatorChar));
                    }
                    else
                    {
                        fName = StartupPath + "\\gfx\\" + Variables.Skin + "\\pressed\\" + imageFile;
                        if (File.Exists(fName))
                        {
                            Images.ResetP = new Bitmap(fName.Replace('\\', Path.DirectorySeparatorChar));
                        }
                    }

                    if (Images.ResetP == null) // found nothing, create a pressed one yourself :-P
                    {
                        Images.ResetP = (Bitmap)PressedImage(bmp);
                    }
                }
                // Same lookup order and fallback, stored in Images.GPSOnP.
                if (imageFile == "gps_on.png")
                {
                    fName = StartupPath + "\\gfx\\" + Variables.Skin + "\\" + Variables.Language + "\\pressed\\" + imageFile;
                    if (File.Exists(fName))
                    {
                        Images.GPSOnP = new Bitmap(fName.Replace('\\', Path.DirectorySeparatorChar));
                    }
                    else
                    {
                        fName = StartupPath + "\\gfx\\" + Variables.Skin + "\\pressed\\" + imageFile;
                        if (File.Exists(fName))
                        {
                            Images.GPSOnP = new Bitmap(fName.Replace('\\', Path.DirectorySeparatorChar));
                        }
                    }

                    if (Images.GPSOnP == null) // found nothing, create a pressed one yourself :-P
                    {
                        Images.GPSOnP = (Bitmap)PressedImage(bmp);
                    }
                }
                // Same lookup order and fallback, stored in Images.GPSOffP.
                if (imageFile == "gps_off.png")
                {
                    fName = StartupPath + "\\gfx\\" + Variables.Skin + "\\" + Variables.Language + "\\pressed\\" + imageFile;
                    if (File.Exists(fName))
                    {
                        Images.GPSOffP = new Bitmap(fName.Replace('\\', Path.DirectorySeparatorChar));
                    }
                    else
                    {
                        fName = StartupPath + "\\gfx\\" + Variables.Skin + "\\pressed\\" + imageFile;
                        if (File.Exists(fName))
                        {
                            Images.GPSOffP = new Bitmap(fName.Replace('\\', Path.DirectorySeparatorChar));
                        }
                    }

                    if (Images.GPSOffP == null) // found nothing, create a pressed one yourself :-P
                    {
                        Images.GPSOffP = (Bitmap)PressedImage(bmp);
                    }
                }
                // Same lookup order and fallback, stored in Images.GPSWaitP.
                if (imageFile == "gps_wait.png")
                {
                    fName = StartupPath + "\\gfx\\" + Variables.Skin + "\\" + Variables.Language + "\\pressed\\" + imageFile;
                    if (File.Exists(fName))
                    {
                        Images.GPSWaitP = new Bitmap(fName.Replace('\\', Path.DirectorySeparatorChar));
                    }
                    else
                    {
                        fName = StartupPath + "\\gfx\\" + Variables.Skin + "\\pressed\\" + imageFile;
                        if (File.Exists(fName))
                        {
                            Images.GPSWaitP = new Bitmap(fName.Replace('\\', Path.DirectorySeparatorChar));
                        }
                    }

                    if (Images.GPSWaitP == null) // found nothing, create a pressed one yourself :-P
                    {
                        Images.GPSWaitP = (Bitmap)PressedImage(bmp);
                    }
                }

            }
        }

        public static void LoadImages()
        {
            // A Tag of 0 means the image has no slot in PressedBmp or DisabledBmp. Each nonzero
            // tag below appears once and is the index that SetPress and SetDisable parse from a
            // PictureBox Tag string such as "p3". Because the highest tag is 28, both arrays need
            // at least 29 entries.
            LoadImage(ref Images.Stop, "stop.png", 0);
            LoadImage(ref Images.Start, "start.png", 0);
            LoadImage(ref Images.Split, "split.png", 0);
            LoadImage(ref Images.Reset, "reset.png", 0);
            LoadImage(ref Images.Resume, "resume.png", 0);

            LoadImage(ref Images.Right, "right.png", 3);
            LoadImage(ref Images.Options, "options.png", 23);
            LoadImage(ref Images.OK, "ok.png", 5);
            LoadImage(ref Images.Left, "left.png", 6);
            LoadImage(ref Images.GPSWait, "gps_wait.png", 0);
            LoadImage(ref Images.GPSOn, "gps_on.png", 0);
            LoadImage(ref Images.GPSOff, "gps_off.png", 0);
            LoadImage(ref Images.Exit, "menu.png", 20);
            LoadImage(ref Images.DisplayOff, "display_off.png", 18);
            LoadImage(ref Images.Cancel, "cancel.png", 4);
            LoadImage(ref Images.CheckTrue, "checkbox_true.png", 8);
            LoadImage(ref Images.CheckFalse, "checkbox_false.png", 7);
            LoadImage(ref Images.AC, "ac.png", 0);
            LoadImage(ref Images.b0, "0.png", 0);
            LoadImage(ref Images.b25, "25.png", 0);
            LoadImage(ref Images.b50, "50.png", 0);
            LoadImage(ref Images.b75, "75.png", 0);
            LoadImage(ref Images.b100, "100.png", 0);

            LoadImage(ref Images.bUnknown, "unknown.png", 0);
            LoadImage(ref Images.Up, "up.png", 10);
            LoadImage(ref Images.Down, "down.png", 9);

            LoadImage(ref Images.EExit, "exit.png", 24);
            LoadImage(ref Images.EStopwatch, "stopwatch.png", 21);
            LoadImage(ref Images.ECountdown, "countdown.png", 22);

            LoadImage(ref Images.Lefts, "left_s.png", 11);
            LoadImage(ref Images.Rights, "right_s.png", 12);

            LoadImage(ref Images.kml, "kml.png", 14);
            LoadImage(ref Images.csv, "csv.png", 13);
            LoadImage(ref Images.delete, "delete.png", 16);
            LoadImage(ref Images.gpx, "gpx.png", 15);

            LoadImage(ref Images.gps_back, "gps_back.png", 2);
            LoadImage(ref Images.gps_options, "gps_options.png", 1);

            LoadImage(ref Images.EMap, "map.png", 25); 

            LoadImage(ref Images.SlideDown, "back.png", 26);

            LoadImage(ref Images.LeftSkin, "left_skin.png", 27);
            LoadImage(ref Images.RightSkin, "right_skin.png", 28);
        }

        /// <summary>
        /// Get the battery level
        /// </summary>
        /// <returns></returns>
        public static int GetBatteryLevel()
        {
            // Asks the native call to refresh its data, and treats a nonzero return as success.
            // The percentage is passed through when it is between 0 and 100. Any other byte, or a
            // failed call, yields 255.
            PowerStatus powerStatus = new PowerStatus();
            if (!GetSystemPowerStatus(ref powerStatus, Marshal.SizeOf(powerStatus), true).Equals(0))
            {
                int i = Convert.ToInt32(powerStatus.BatteryLifePercent);
                if (i >= 0 && i <= 100)
                    return i;
                else
                    return 255;
            }
            else return 255;
        }

        /// <summary>
        /// Get the current power status
        /// </summary>
        /// <returns>true = AC Mode / false = Batter Mode</returns>
        public static bool GetACDC()
        {
            // Returns true only for Online. Offline, Unknown and a failed native call all return
            // false.
            PowerStatus powerStatus = new PowerStatus();
            if (!GetSystemPowerStatus(ref powerStatus, Marshal.SizeOf(powerStatus), true).Equals(0))
            {
                if (powerStatus.ACLineStatus == ACLineStatus.Online)
                    return true;
                else if (powerStatus.ACLineStatus == ACLineStatus.Offline)
                    return false;
                else return false;
            }
            else return false;

        }

        /// <summary>
        /// Turn the vibration device (if any) on
        /// </summary>
        public static void VibrateStart()
        {
            // Switches on the Led entry at the highest index, Count - 1. Any exception is
            // swallowed, so callers never see a failure.
            try
            {
                Led l = new Led();
                int idx = l.Count - 1;
                l.SetLedStatus(idx, Led.LedState.On);
            }
            catch { }

        }
        /// <summary>
        /// Turn the vibration device (if any) off
        /// </summary>
        public static void VibrateStop()
        {
            // Switches off the same highest-index entry that VibrateStart switched on, also
            // swallowing any exception.
            try
            {
                Led l = new Led();
                int idx = l.Count - 1;
                l.SetLedStatus(idx, Led.LedState.Off);
            }
            catch { }
            
        }

        /// <summary>
        /// Fire a click vibration if the user has this setting enabled
        /// </summary>
        public static void ClickVibrate()
        {
            // Returns at once unless VibrateOnClick is set. Otherwise the pulse runs on a new
            // background thread, so the caller is not held for the sleep and the thread does not
            // keep the process alive at exit. Each click starts its own thread.
            if (!Variables.VibrateOnClick)
                return;
            Thread vibrate = new Thread(new ThreadStart(ClickVibrateThread));
            vibrate.IsBackground = true;
            vibrate.Priority = ThreadPriority.Highest;
            vibrate.Start();
        }

        /// <summary>
        /// Private thread call for Clickvibrate
        /// </summary>
        private static void ClickVibrateThread()
        {
            // The pulse is on, a 25 ms pause, then off. VibrateStart swallows its own exceptions,
            // so VibrateStop always runs after the pause.
            VibrateStart();
            Thread.Sleep(25);
            VibrateStop();
        }

        /// <summary>
        /// Static readonly initialisers run in textual order, so each field can use the one above
        /// it. Moving a line above its dependency would read 0 there and collapse that threshold to
        /// zero.
        /// </summary>
        private static readonly double kilobyte = 1024;
        private static readonly double megabyte = 1024 * kilobyte;
        private static readonly double gigabyte = 1024 * megabyte;
        private static readonly double terabyte = 1024 * gigabyte;
        /// <summary>
        /// Return a formatted Bytestring, ie in Kb, Mb, Gb or Tb
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public static string ToByteString(long b)
        {
            // The thresholds are strict greater-than comparisons: exactly 1024 gives "1024 Bytes",
            // while 1536 gives "1.50 Kb". In the "0.00" patterns, the unit text after the digits
            // is copied as a literal suffix. Negative values fall through to the bytes case.
            double t = b;
            if (t > terabyte)
            {
                double tb = t / terabyte;
                return tb.ToString("0.00 Tb");
            }
            else if (t > gigabyte)
            {
                double gb = t / gigabyte;
                return gb.ToString("0.00 Gb");
            }
            else if (t > megabyte)
            {
                double mb = t / megabyte;
                return mb.ToString("0.00 Mb");
            }
            else if (t > kilobyte)
                return (t / kilobyte).ToString("0.00 Kb");

            // The double is converted with its default formatting, so a whole count prints without
            // decimals, for example "512 Bytes".
            return t + " Bytes";
        }
        /// <summary>
        /// Is the supplied string valid integer?
        /// </summary>
        /// <param name="theValue">string to check</param>
        /// <returns>true, if valid integer</returns>
        public static bool IsInteger(string theValue)
        {
            // Parses with Convert.ToInt32 under the current culture, and a bad format or an
            // overflow gives false. A null string converts to 0 and so counts as an integer.
            try
            {
                Convert.ToInt32(theValue);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Is the supplied string valid double?
        /// </summary>
        /// <param name="theValue">string to check</param>
        /// <returns>is valid double?</returns>
        public static bool IsDouble(string theValue)
        {
            try
            {
                Convert.ToDouble(theValue);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Check if all Filename is clean of ilegal characters
        /// </summary>
        /// <param name="s">string to check</param>
        /// <returns>true, if all is valid</returns>
        public static bool IsValidFilename(string s)
        {
            // Strips each of the nine characters \ / : * ? " < > | and compares the result with
            // the input; if anything was removed, the name is rejected. An empty string passes,
            // and no other character is checked. A null argument throws a NullReferenceException.
            if (s.Replace("\\", "").Replace("/", "").Replace(":", "").Replace("*", "").Replace("?", "").Replace("\"", "").Replace("<", "").Replace(">", "").Replace("|", "") != s)
            {
                return false;
            }

            return true;
        }

        public static Image PressedImage(Image i)
        {
            // A null image comes back as null, which LoadImage relies on to leave a slot empty.
            // Otherwise the work is done on a copy, the input is left as it was, and the caller
            // owns the returned image.
            if (i == null)
                return i;
            Bitmap bmp = new Bitmap(i.Width, i.Height);
            Image img = new Bitmap(i);
            Graphics gxDest = Graphics.FromImage(img);
            Rectangle rcSrc = new Rectangle(0, 0, i.Width, i.Height);
            using (Graphics gxSrc = Graphics.FromImage(bmp))
            {

                // Each DoAlpha pass blends solid black at constant alpha 64, keeping 191/255 of
                // every colour channel. Two passes keep about 56%, so a channel of 200 becomes
                // about 150 and then about 112, darker than DisabledImage's single pass.
                gxDest = DoAlpha(gxSrc, gxDest, rcSrc, rcSrc, 64);
                gxDest = DoAlpha(gxSrc, gxDest, rcSrc, rcSrc, 64);
            }
            // The destination Graphics and the black scratch bitmap are disposed here; only img is
            // returned.
            gxDest.Dispose();
            bmp.Dispose();

            return img;
        }

        public static Image DisabledImage(Image i)
        {
            if (i == null)
                return i;
            Bitmap bmp = new Bitmap(i.Width, i.Height);
            // Makes a single 25% black blend, so disabled images come out lighter than pressed
            // ones.
            Image img = new Bitmap(i);
            Graphics gxDest = Graphics.FromImage(img);
            Rectangle rcSrc = new Rectangle(0, 0, i.Width, i.Height);
            using (Graphics gxSrc = Graphics.FromImage(bmp))
            {

                gxDest = DoAlpha(gxSrc, gxDest, rcSrc, rcSrc, 64);
            }
            gxDest.Dispose();
            bmp.Dispose();

            return img;
        }
        
        private static Graphics DoAlpha(Graphics gxSrc, Graphics gxDest, Rectangle destRect, Rectangle srcRect, int Alpha)
        {
            // Refills the scratch surface with black on every call, so the blend source is always
            // solid black.
            using (SolidBrush Black = new SolidBrush(Color.Black))
                gxSrc.FillRectangle(Black, srcRect);
            // Device contexts are taken from both Graphics objects. Those Graphics must not draw
            // while the handles are held, so both are released right after the blend.
            IntPtr hdcDest = gxDest.GetHdc(), hdcSrc = gxSrc.GetHdc();
            BlendFunction blend;
            // BlendOp 0 is source-over, and AlphaFormat 0 ignores per-pixel alpha, so only
            // SourceConstantAlpha weighs the black source against the destination: the result is
            // src × Alpha/255 + dst × (255 − Alpha)/255. The callers pass equal rectangles, so
            // nothing is stretched.
            blend.BlendOp = 0;
            blend.BlendFlags = 0;
            blend.SourceConstantAlpha = (byte)Alpha;
            blend.AlphaFormat = 0;
            PlatformAPIs.AlphaBlend(hdcDest, destRect.X, destRect.Y, destRect.Width,
                destRect.Height, hdcSrc, srcRect.X, srcRect.Y, srcRect.Width,srcRect.Height, blend);
            gxSrc.ReleaseHdc(hdcSrc);
            gxDest.ReleaseHdc(hdcDest);

            // Returns the same Graphics object it was given.
            return gxDest;
        }

        public static Image SetPress(PictureBox p)
        {
            // The tag is expected to be a string such as "p12". Every 'p' is removed and the rest
            // is parsed as an index into PressedBmp. A non-numeric tag throws a FormatException,
            // and a tag that is not a string throws an InvalidCastException at the cast.
            string tag = (string)p.Tag;
            if (tag != null && tag.Length > 0)
            {
                int idx = Convert.ToInt32(tag.Replace("p", ""));
                if (Variables.PressedBmp[idx] != null)
                    return Variables.PressedBmp[idx];
            }

            // Without a cached button image, the current image is compared by reference with the
            // fixed state images. Its pressed variant is returned only when that variant is
            // non-null.
            if (p.Image == Images.GPSOff && Images.GPSOffP != null)
                return Images.GPSOffP;
            if (p.Image == Images.GPSOn && Images.GPSOnP != null)
                return Images.GPSOnP;
            if (p.Image == Images.GPSWait && Images.GPSWaitP != null)
                return Images.GPSWaitP;
            if (p.Image == Images.Reset && Images.ResetP != null)
                return Images.ResetP;
            if (p.Image == Images.Resume && Images.ResumeP != null)
                return Images.ResumeP;
            if (p.Image == Images.Split && Images.SplitP != null)
                return Images.SplitP;
            if (p.Image == Images.Start && Images.StartP != null)
                return Images.StartP;
            if (p.Image == Images.Stop && Images.StopP != null)
                return Images.StopP;

            // Otherwise a fresh darkened copy is made on every call and not cached.
            return PressedImage(p.Image);
        }
        public static Image SetDisable(PictureBox p)
        {
            // Parses the tag the same way as SetPress. A cached disabled bitmap is returned when
            // present; otherwise DisabledImage makes a fresh single-pass copy on each call.
            string tag = (string)p.Tag;
            if (tag != null && tag.Length > 0)
            {
                int idx = Convert.ToInt32(tag.Replace("p", ""));
                if (Variables.DisabledBmp[idx] != null)
                    return Variables.DisabledBmp[idx];
            }
            return DisabledImage(p.Image);
        }
    }
}
