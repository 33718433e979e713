/*
 * Tests the stopwatch form through its public methods and, through the reflection helpers Text and
 * Invoke, its private labels and event handlers, checking label text and the shared static
 * Variables. Timed checks sleep between calls and compare lower bounds, frozen values or formatted
 * patterns rather than exact milliseconds. The GPS test feeds NMEA sentences through a TcpListener
 * from Fixture.BluetoothFeed, records a session while the watch runs, stops and resumes, and
 * decrypts the session file. It then exports the session to CSV, KML and GPX through the options
 * form under a comma-decimal culture.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GWatch;
using Xunit;

namespace GWatch.Tests
{
    public class StopWatchTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so this resets the static settings before
        /// every test.
        /// </summary>
        public StopWatchTests()
        {
            Fixture.Defaults();
        }

        internal static string Text(Form form, string control)
        {
            return ((Control)form.GetType().GetField(control, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Text;
        }

        /// <summary>
        /// Passes the form as sender and EventArgs.Empty, so it fits only handlers taking (object,
        /// EventArgs); mouse and key handlers are invoked directly elsewhere.
        /// </summary>
        internal static void Invoke(Form form, string handler)
        {
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
        }

        [Fact]
        public void StartSplitStopResumeReset()
        {
            frmStopWatch sw = new frmStopWatch();
            sw.StartStop();
            Thread.Sleep(150);
            // While running, SplitReset records a split: a line with index 1, two mm:ss.fff times
            // and a trailing CRLF.
            sw.SplitReset();
            Assert.Matches(@"^1\.  00:00\.\d{3}   00:00\.\d{3}\r\n$", Text(sw, "lblSplits"));
            // Stopping freezes Time, which stays equal after 100 ms, and lblTime shows that value
            // formatted by FormatTime.
            sw.StartStop();
            int stopped = sw.Time();
            Thread.Sleep(100);
            Assert.Equal(stopped, sw.Time());
            Assert.Equal(Functions.FormatTime(stopped), Text(sw, "lblTime"));
            // Starting again resumes from the stopped time, not from zero.
            sw.StartStop();
            Thread.Sleep(50);
            Assert.True(sw.Time() > stopped);
            sw.StartStop();
            // SplitReset on a stopped watch resets it: Time 0, no splits, and 00:00.000 shown.
            sw.SplitReset();
            Assert.Equal(0, sw.Time());
            Assert.Equal("", Text(sw, "lblSplits"));
            Assert.Equal("00:00.000", Text(sw, "lblTime"));
        }

        [Fact]
        public void LapTimeShowsTheRunningLap()
        {
            // With LapTime the display shows the current lap: after a split at about 1100 ms and
            // an immediate stop, the total is at least 1100 ms, while lblTime starts with 00:00.
            // because the new lap is under one second.
            Variables.LapTime = true;
            frmStopWatch sw = new frmStopWatch();
            sw.StartStop();
            Thread.Sleep(1100);
            sw.SplitReset();
            sw.StartStop();
            Assert.True(sw.Time() >= 1100);
            Assert.StartsWith("00:00.", Text(sw, "lblTime"));
        }

        [Fact]
        public void AutomaticSplitEachIntervalOfTime()
        {
            Variables.AutoSplitInt = 1;
            Variables.AutoSplitUnit = 3;
            frmStopWatch sw = new frmStopWatch();
            sw.StartStop();
            // An AutoSplit call right after starting adds no split; after 1050 ms one call adds a
            // split and the call straight after adds none, so exactly one line ends with a
            // newline.
            sw.AutoSplit();
            Assert.Equal("", Text(sw, "lblSplits"));
            Thread.Sleep(1050);
            sw.AutoSplit();
            sw.AutoSplit();
            Assert.Equal(1, Text(sw, "lblSplits").Split('\n').Length - 1);
        }

        [Fact]
        public void AssignedKeysStartSplitAndTurnTheDisplayOff()
        {
            Variables.ButtonStartStop = "Enter";
            Variables.ButtonSplit = "Windows 2";
            Variables.ButtonBacklight = "Up";
            Variables.BacklightOffAfterKeyPress = true;
            frmStopWatch sw = new frmStopWatch();
            // Up is the backlight key and turns the display off.
            sw.frmStopWatch_KeyUp(sw, new KeyEventArgs(Keys.Up));
            Assert.True(Variables.IsDisplayOff);
            // With BacklightOffAfterKeyPress set, the start key starts the watch and leaves the
            // display off.
            sw.frmStopWatch_KeyUp(sw, new KeyEventArgs(Keys.Enter));
            Assert.True(sw.Time() >= 0 && Variables.IsDisplayOff);
            // This key combination is mapped to the name assigned to ButtonSplit and records split
            // 1.
            sw.frmStopWatch_KeyUp(sw, new KeyEventArgs(Keys.B | Keys.F17));
            Assert.StartsWith("1.", Text(sw, "lblSplits"));

            Variables.BacklightOffAfterKeyPress = false;
            // With the option cleared, Enter stops the watch and turns the display back on; Time
            // then stays fixed over 20 ms.
            sw.frmStopWatch_KeyUp(sw, new KeyEventArgs(Keys.Enter));
            Assert.False(Variables.IsDisplayOff);
            int stopped = sw.Time();
            Thread.Sleep(20);
            Assert.Equal(stopped, sw.Time());

            // any other key turns the display back on
            sw.frmStopWatch_KeyUp(sw, new KeyEventArgs(Keys.Up));
            // Escape is assigned to no job in this test.
            sw.frmStopWatch_KeyUp(sw, new KeyEventArgs(Keys.Escape));
            Assert.False(Variables.IsDisplayOff);
        }

        [Fact]
        public void SkinChangeReloadsColoursAndImages()
        {
            frmStopWatch sw = new frmStopWatch();
            // The current Start bitmap is kept to check that LoadSkin loads a new image object.
            System.Drawing.Bitmap start = Images.Start;
            Variables.Skin = "night";
            Functions.LoadColors();
            sw.LoadSkin();
            Assert.Equal(System.Drawing.Color.FromArgb(16, 24, 64).ToArgb(), sw.BackColor.ToArgb());
            Assert.NotSame(start, Images.Start);
            // Restores the default skin so its colours and images do not carry into other tests.
            Variables.Skin = "default";
            Functions.LoadColors();
            sw.LoadSkin();
        }

        /// <summary>
        /// Writes an RMC and a GGA sentence with the same time and latitude at longitude 01130.000
        /// E (11.5°) and 10 knots, then waits until the parsed position has the sent altitude, so
        /// the next CheckGPS sees this fix.
        /// </summary>
        private static void Send(TcpClient client, MyGPS gps, string time, string lat, decimal altitude)
        {
            byte[] data = System.Text.Encoding.ASCII.GetBytes(
                Fixture.Nmea("GPRMC," + time + ",A," + lat + ",N,01130.000,E,010.0,0.0,141226,,") +
                Fixture.Nmea("GPGGA," + time + "," + lat + ",N,01130.000,E,1,08,0.9," + altitude + ",M,46.9,M,,"));
            client.GetStream().Write(data, 0, data.Length);
            Fixture.WaitFor(() => gps.Pos != null && gps.Pos.Altitude == altitude);
        }

        /// <summary>
        /// A run with GPS is recorded in a session file, and the options export it.
        /// </summary>
        [Fact]
        public void RecordedSessionExportsToCsvKmlAndGpx()
        {
            // The sessions folder is cleared so the test finds only the file it records.
            string sessions = Functions.StartupPath + "/sessions";
            if (Directory.Exists(sessions))
                Directory.Delete(sessions, true);
            TcpListener feed = Fixture.BluetoothFeed("GPS Mouse", "00-0A-1B-2C-3D-4E");
            Variables.GPSOn = true;
            Variables.GPSDriver = 3;
            Variables.AutoSplitInt = 100;
            Variables.AutoSplitUnit = 4;
            Variables.gps = new MyGPS();
            Variables.gps.BTName = "GPS Mouse";
            Variables.gps.BTAddress = "00-0A-1B-2C-3D-4E";
            Variables.gps.Start();
            TcpClient client = feed.AcceptTcpClient();
            frmStopWatch sw = new frmStopWatch();

            // This fix comes before the start and is not recorded; the first Pos record holds
            // 48.001.
            Send(client, Variables.gps, "100000.00", "4800.000", 500);
            sw.CheckGPS();
            sw.StartStop();
            Send(client, Variables.gps, "100001.00", "4800.060", 501);
            sw.CheckGPS();
            Send(client, Variables.gps, "100002.00", "4800.120", 502);
            sw.CheckGPS();
            sw.AutoSplit();
            // Each step of 0.060 minutes is 0.001° of latitude, about 111.12 m, so two steps give
            // 222.24 m; commas are replaced for cultures with a comma decimal mark.
            Assert.Equal("222.24 m", Text(sw, "lblDistance").Replace(",", "."));
            Assert.Equal("502 m", Text(sw, "lblAltitude"));
            sw.StartStop();
            // ground covered while the watch is stopped is not counted
            Send(client, Variables.gps, "100003.00", "4800.180", 501.2m);
            sw.CheckGPS();
            // The altitude 501.2 is shown rounded as 501 m.
            Assert.Equal("501 m", Text(sw, "lblAltitude"));
            // The StopTime and Resume stamps have whole seconds, so the two-second pause keeps
            // them apart.
            Thread.Sleep(2000);
            sw.StartStop();
            Send(client, Variables.gps, "100004.00", "4800.240", 504);
            sw.CheckGPS();
            // Only the step from 4800.180 to 4800.240 after the resume is added: 222.24 + 111.12 =
            // 333.36 m.
            Assert.Equal("333.36 m", Text(sw, "lblDistance").Replace(",", "."));
            sw.StartStop();
            sw.SplitReset();
            client.Close();
            feed.Stop();

            string[] files = Directory.GetFiles(sessions);
            Assert.Single(files);
            Assert.Matches(@"[/\\]\d{8}_\d{6}_001\.txt$", files[0]);
            // Each line is one record encrypted on its own, decrypted with KeySeed.
            string[] records = Array.ConvertAll(File.ReadAllLines(files[0]), l => Crypto.decrypt3des(l, Variables.KeySeed));
            Assert.Equal(8, records.Length);
            Assert.Matches(@"^Start;;;;;\d{8}_\d{6}$", records[0]);
            // Pos fields are latitude, longitude, altitude, speed and milliseconds; 10 knots gives
            // 18.52 km/h.
            Assert.Matches(@"^Pos;48\.001;11\.500;501;18\.52;\d+$", records[1]);
            Assert.Matches(@"^Pos;48\.002;11\.500;502;18\.52;\d+$", records[2]);
            Assert.Matches(@"^Split;;;;;\d+$", records[3]);
            Assert.Matches(@"^StopTime;;;;;\d{8}_\d{6}$", records[4]);
            Assert.Matches(@"^Resume;;;;;\d{8}_\d{6}$", records[5]);
            Assert.Matches(@"^Pos;48\.004;11\.500;504;18\.52;\d+$", records[6]);
            Assert.Matches(@"^StopTime;;;;;\d{8}_\d{6}$", records[7]);

            // a session renamed with an ampersand
            string name = "Run & " + Path.GetFileNameWithoutExtension(files[0]);
            // The ampersand must be escaped in the XML exports, or LoadXml below throws.
            File.Move(files[0], sessions + "/" + name + ".txt");
            frmOptions options = new frmOptions();
            options.MyMother(sw);
            // The timer closes message boxes that the exports raise, so the handlers return.
            System.Windows.Forms.Timer answer = Fixture.DismissMessageBoxes();
            // imperial speeds where the decimal mark is a comma
            System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // fr-FR uses a comma decimal mark, yet the asserted exports hold dots.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
            Variables.MetricUnits = false;
            Invoke(options, "pictCSV_Click");
            Invoke(options, "pictKML_Click");
            Invoke(options, "pictGPX_Click");
            Thread.CurrentThread.CurrentCulture = culture;
            answer.Stop();
            string export = Functions.StartupPath + "/exports/" + name;
            string[] csv = File.ReadAllLines(export + ".csv");
            Assert.Equal("Action;Longitude;Latitude;Altitude;Speed;Timestamp;Milliseconds;", csv[0].TrimStart('\uFEFF'));
            Assert.StartsWith("Start;;;;;", csv[1]);
            // CSV puts longitude before latitude; 10 knots is about 11.508 mph, so the speed
            // begins with 11.50.
            Assert.StartsWith("Pos;11.500;48.001;501;11.50", csv[2]);
            string kml = File.ReadAllText(export + ".kml");
            System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
            xml.LoadXml(kml);
            Assert.Equal(name, xml.GetElementsByTagName("name")[0].InnerText);
            // KML coordinates are longitude,latitude,altitude tuples separated by spaces.
            Assert.Contains("11.500,48.001,501 11.500,48.002,502 ", kml);
            string gpx = File.ReadAllText(export + ".gpx");
            xml.LoadXml(gpx);
            Assert.Equal(name, xml.GetElementsByTagName("name")[0].InnerText);
            Assert.Contains("<trkpt lat=\"48.002\" lon=\"11.500\">", gpx);
            // the point after the Resume is timed after the pause, not before the Resume
            DateTime resume = DateTime.ParseExact(records[5].Substring(11), "yyyyMMdd_HHmmss", null);
            DateTime point = DateTime.ParseExact(System.Text.RegularExpressions.Regex.Matches(gpx, "<time>(.*?)</time>")[2].Groups[1].Value, "yyyy-MM-ddTHH:mm:ss.fffZ", null);
            // One second of slack allows for the Resume stamp having only whole seconds.
            Assert.True(point > resume.AddSeconds(-1), point + " before " + resume);
            sw.Dispose();
        }
    }
}
