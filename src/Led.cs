/*
 * Calls the NLed functions of coredll: Count asks the driver how many LEDs it has, and
 * SetLedStatus sends a settings block that names one LED and switches it off or on.
 */
using System.Runtime.InteropServices;

namespace GWatch
{
    /// <summary>
    /// The device's LEDs through the notification LED driver. The vibration motor is driven as
    /// one of them.
    /// </summary>
    public class Led
    {
        /// <summary>
        /// The numeric values are written unchanged into OffOnBlink.
        /// </summary>
        public enum LedState
        {
            Off = 0,
            On = 1
        }

        private const int NLED_COUNT_INFO_ID = 0;
        private const int NLED_SETTINGS_INFO_ID = 2;

        /// <summary>
        /// These structs are passed by reference to native code, so their field order and types
        /// must stay as they are.
        /// </summary>
        private struct NLED_COUNT_INFO
        {
            public uint cLeds;
        }

        private struct NLED_SETTINGS_INFO
        {
            public uint LedNum;
            public int OffOnBlink;
            public int TotalCycleTime;
            public int OnTime;
            public int OffTime;
            public int MetaCycleOn;
            public int MetaCycleOff;
        }

        [DllImport("coredll.dll", EntryPoint = "NLedGetDeviceInfo", SetLastError = true)]
        private static extern bool NLedGetDeviceInfo(int nInfoId, ref NLED_COUNT_INFO pOutput);
        [DllImport("coredll.dll", EntryPoint = "NLedSetDevice", SetLastError = true)]
        private static extern bool NLedSetDevice(int nDeviceId, ref NLED_SETTINGS_INFO pInput);

        public int Count
        {
            get
            {
                NLED_COUNT_INFO info = new NLED_COUNT_INFO();
                // The returned bool is not read, so a failed query is not told apart from a
                // reported count.
                NLedGetDeviceInfo(NLED_COUNT_INFO_ID, ref info);
                return (int)info.cLeds;
            }
        }

        public void SetLedStatus(int led, LedState state)
        {
            NLED_SETTINGS_INFO settings = new NLED_SETTINGS_INFO();
            // Only the LED number and the state are filled in; the cycle times stay 0.
            settings.LedNum = (uint)led;
            settings.OffOnBlink = (int)state;
            NLedSetDevice(NLED_SETTINGS_INFO_ID, ref settings);
        }
    }
}
