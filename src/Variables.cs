/*
 * Keeps program-wide settings and runtime state as public static fields with their starting
 * values, so any class reads or changes them without an instance; the options form group below
 * starts from these defaults.
 */
using System;
using System.Drawing;
using Microsoft.WindowsMobile.SharedSource.Bluetooth;

namespace GWatch
{
    public class Variables
    {
        static public int GPSDriver = 0;
        static public MyGPS gps = null;

        /// <summary>
        /// Both ratios start at 1, so a size multiplied by them stays unchanged until they are set.
        /// </summary>
        static public double ScreenRatioX = 1, ScreenRatioY = 1;
        static public Color BGColor = Color.FromArgb(41, 48, 41);
        static public Color FGColor = Color.WhiteSmoke;
        static public string KeySeed = "KEY_SEED_PLACEHOLDER";
        static public int GPSSensitivity = 19;
        static public double MinSpeed = 3.0;
        static public IntPtr PowerManagement = IntPtr.Zero;


        /// <summary>
        /// Each array has 30 slots that start null; an index above 29 throws.
        /// </summary>
        static public Bitmap[] PressedBmp = new Bitmap[30];
        static public Bitmap[] DisabledBmp = new Bitmap[30];

        static public bool IsDisplayOff = false;

        static public BluetoothRadio BT = null;

        // Values for options form
        static public bool GPSOn = false;
        static public string COMPort = "COM1:";
        static public int Baudrate = 4800;
        static public string Skin = "default";
        static public string Language = "english";

        static public bool MetricUnits = true;

        static public int AutoSplitInt = 0;
        static public int AutoSplitUnit = 0;        

        static public bool CVibrate = true;
        /// <summary>
        /// In this regular string each doubled backslash is one character, giving the path
        /// \Windows\Alarm4.wma.
        /// </summary>
        static public string CSound = "\\Windows\\Alarm4.wma";

        static public bool AlternativePlayback = false;

        /// <summary>
        /// The verbatim literal holds a single backslash, the root folder.
        /// </summary>
        static public string LastFolder = @"\";

        static public bool AlwaysOn = false;

        static public bool LapTime = false;
        static public bool VibrateOnClick = true;
        static public string ButtonStartStop = "";
        static public string ButtonSplit = "";
        static public string ButtonBacklight = "";

        static public bool BacklightOffAfterKeyPress = true;

        static public string BTAddress = "";
        static public string BTName = "";
    }
}
