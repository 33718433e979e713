using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using GWatch;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GWatch.Tests
{
    /// <summary>
    /// What the program does before its first window: the options' defaults and the skin images,
    /// from the folder the tests run in.
    /// </summary>
    public static class Fixture
    {
        static Fixture()
        {
            Functions.LoadImages();
        }

        public static void Defaults()
        {
            Variables.GPSOn = false;
            Variables.GPSDriver = 0;
            Variables.MetricUnits = true;
            Variables.AutoSplitInt = 0;
            Variables.AutoSplitUnit = 0;
            Variables.LapTime = false;
            Variables.VibrateOnClick = false;
            Variables.AlternativePlayback = false;
            Variables.CVibrate = false;
            Variables.IsDisplayOff = false;
            Variables.Skin = "default";
            Variables.ButtonStartStop = "";
            Variables.ButtonSplit = "";
            Variables.ButtonBacklight = "";
            if (Variables.gps != null)
            {
                Variables.gps.Dispose();
                Variables.gps = null;
            }
        }

        /// <summary>
        /// A sentence with its checksum and line end.
        /// </summary>
        public static string Nmea(string body)
        {
            int sum = 0;
            foreach (char c in body)
                sum ^= c;
            return "$" + body + "*" + sum.ToString("X2") + "\r\n";
        }

        public static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// A local NMEA feed that the Bluetooth stand-in lists as a paired device.
        /// </summary>
        public static TcpListener BluetoothFeed(string name, string address)
        {
            TcpListener feed = new TcpListener(IPAddress.Loopback, 0);
            feed.Start();
            string devices = Path.Combine(Path.GetTempPath(), "gwatch-devices.txt");
            File.WriteAllText(devices, name + ";" + address + ";127.0.0.1:" + ((IPEndPoint)feed.LocalEndpoint).Port + "\n");
            Environment.SetEnvironmentVariable("GWATCH_BT_DEVICES", devices);
            return feed;
        }

        /// <summary>
        /// Answers each message box that the code on this thread shows.
        /// </summary>
        public static System.Windows.Forms.Timer DismissMessageBoxes()
        {
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
            t.Interval = 200;
            t.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        f.Close();
                        break;
                    }
                }
            };
            t.Start();
            return t;
        }
    }
}
