/*
 * Holds the button and icon bitmaps as public static fields, so every form reads one shared set
 * without passing instances around. Each field is a reference that stays null until it is
 * assigned, so a form that draws one before then gets null.
 */
using System.Drawing;

namespace GWatch
{
    public class Images
    {
        static public Bitmap CheckFalse;
        static public Bitmap CheckTrue;

        // Buttons frmStopWatch
        static public Bitmap Start;
        static public Bitmap Stop;
        static public Bitmap Split;
        static public Bitmap Resume;
        static public Bitmap Reset;
        static public Bitmap GPSOn;
        static public Bitmap GPSWait;
        static public Bitmap GPSOff;

        /// <summary>
        /// Each name below repeats one of the eight above with a P suffix, giving a second bitmap
        /// for every button in that group.
        /// </summary>
        static public Bitmap StartP;
        static public Bitmap StopP;
        static public Bitmap SplitP;
        static public Bitmap ResumeP;
        static public Bitmap ResetP;
        static public Bitmap GPSOnP;
        static public Bitmap GPSWaitP;
        static public Bitmap GPSOffP;

        /// <summary>
        /// DisplayOff has no P counterpart, unlike the eight buttons above it.
        /// </summary>
        static public Bitmap DisplayOff;

        static public Bitmap Exit;
        static public Bitmap Options;

        /// <summary>
        /// Left and Right are separate fields from Lefts, Rights, LeftSkin and RightSkin further
        /// down, and each must be assigned on its own.
        /// </summary>
        static public Bitmap Left;
        static public Bitmap Right;

        // Buttons frmOptions
        static public Bitmap OK;
        static public Bitmap Cancel;        
        static public Bitmap AC;
        static public Bitmap b0;
        static public Bitmap b25;
        static public Bitmap b50;
        static public Bitmap b75;
        static public Bitmap b100;
        static public Bitmap bUnknown;

        // Buttons frmEvent
        static public Bitmap ACP;        
        /// <summary>
        /// This P-suffixed group repeats AC and the b0 to bUnknown names from the options buttons,
        /// one bitmap per name.
        /// </summary>
        static public Bitmap b0P;
        static public Bitmap b25P;
        static public Bitmap b50P;
        static public Bitmap b75P;
        static public Bitmap b100P;
        static public Bitmap bUnknownP;

        // Buttons frmFileManager/frmImportFile
        static public Bitmap Up;
        static public Bitmap Down;        

        // Buttons frmMainMenu
        static public Bitmap EExit;
        static public Bitmap EStopwatch;
        static public Bitmap ECountdown;

        // Buttons the rest
        static public Bitmap Lefts;
        static public Bitmap Rights;

        static public Bitmap csv;
        static public Bitmap kml;
        static public Bitmap delete;
        static public Bitmap gpx;

        static public Bitmap gps_back;
        static public Bitmap gps_options;

        static public Bitmap SlideDown;

        static public Bitmap EMap;
        static public Bitmap LeftSkin;
        static public Bitmap RightSkin;

    }
}
