/*
 * Feeds NMEA sentences to MyGPS from a temporary file read as a port, from a local TCP feed listed
 * as a paired Bluetooth device, and from the port a registry value names, and feeds
 * GPSBluetooth.GPS a stream that fails. The tests check the parsed position, movement and
 * satellite data and the errors that are reported. File reads end at the end of the file, which
 * the Stopped helper waits for. Live feeds are polled with Fixture.WaitFor and ended with Dispose.
 * Distance, decimal parsing and speed averages are also checked alone against known values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using GWatch;
using GWatch.IO.Serial.GPS;
using Microsoft.Win32;
using Xunit;

namespace GWatch.Tests
{
    public class GpsTests
    {
        public GpsTests()
        {
            Fixture.Defaults();
        }

        /// <summary>
        /// Set when the run ends, as it does at the end of a file.
        /// </summary>
        private static ManualResetEvent Stopped(MyGPS gps)
        {
            // The event is set only on Stopping, not on Stopped.
            ManualResetEvent done = new ManualResetEvent(false);
            gps.GpsCommState += delegate(object s, GpsCommStateEventArgs e)
            {
                if (e.State == States.Stopping)
                    done.Set();
            };
            return done;
        }

        [Fact]
        public void SentencesFromAPortReadAsFileReachTheParser()
        {
            string port = Path.GetTempFileName();
            // the read begins between the CR and the LF of a line
            File.WriteAllText(port, "\n" +
                Fixture.Nmea("GPRMC,123519.00,A,4807.038,S,01131.000,W,022.4,084.4,230394,003.1,W") +
                Fixture.Nmea("GPGGA,123520.00,4807.038,S,01131.000,W,1,08,0.9,545.4,M,46.9,M,,") +
                Fixture.Nmea("GPGSV,2,1,05,04,40,083,46,05,17,308,41,09,07,344,39,12,22,228,45") +
                Fixture.Nmea("GPGSV,2,2,05,20,45,237,") +
                Fixture.Nmea("GPGSA,A,3,04,05,,09,,,,,,,,,2.5,1.3,2.1") +
                Fixture.Nmea("GPVTG,054.7,T,034.4,M,005.5,N,010.2,K") +
                Fixture.Nmea("GPGLL,5130.000,N,00007.500,W,123521.00,A") +
                Fixture.Nmea("GPRMC,123522.00,A,4807.038,N,01131.000,E,99.0,084.4,230394,003.1,W").Replace("99.0", "98.0") +
                "$GPGLL," + new string('9', 90) + "\r\n");
            // Driver 2 reads the port named in ComPort, here a plain file.
            Variables.GPSDriver = 2;
            MyGPS gps = new MyGPS();
            gps.ComPort = port;
            ManualResetEvent stopped = Stopped(gps);
            List<decimal[]> positions = new List<decimal[]>();
            gps.Position += delegate(object s, Position p) { positions.Add(new decimal[] { p.Latitude_Decimal, p.Longitude_Decimal }); };
            Movement mov = null;
            gps.Movement += delegate(object s, Movement m) { mov = m; };
            gps.Start();
            Assert.True(stopped.WaitOne(10000));

            // RMC south and west, then GLL north and west
            Assert.Equal(-48.1173m, Math.Round(positions[0][0], 4));
            Assert.Equal(-11.516667m, Math.Round(positions[0][1], 6));
            // The last accepted position is the GLL: 5130.000 N is 51.5, and 00007.500 W is 7.5 /
            // 60 = 0.125, negative.
            Assert.Equal(51.5m, positions[positions.Count - 1][0]);
            Assert.Equal(-0.125m, positions[positions.Count - 1][1]);
            Assert.Equal(545.4m, gps.Pos.Altitude);
            // The VTG's 5.5 knots is the last accepted speed, and the average is (22.4 from the
            // first RMC + 5.5) / 2 = 13.95.
            Assert.Equal(5.5m, mov.SpeedKnots);
            Assert.Equal(13.95m, mov.SpeedKnotsAverage);
            Assert.Equal(StatusType.Active, gps.GpsState);
            Assert.Equal(Fix_Indicator.Mode3D, gps.FixIndicator);
            Assert.Equal(2.5m, gps.Pdop);
            Assert.Equal(5, gps.SatInView);
            // GSV lists satellites 04, 05, 09, 12 and 20; index 4 holds 04 with SNR 46 and index 0
            // holds 20, so the list runs in reverse of the sentences. Satellite 04 is in the GSA's
            // list, so it is active.
            Assert.Equal(46, gps.Satellites[4].SNR);
            Assert.True(gps.Satellites[4].Active);
            Assert.Equal(20, gps.Satellites[0].ID);
            // the bad checksum is reported and dropped, the over-long line dropped silently
            Assert.Equal(7, positions.Count);
            Assert.StartsWith("Checksum failed", gps.LastError);
            File.Delete(port);
        }

        [Fact]
        public void DistanceBetweenKnownPoints()
        {
            Position a = new Position();
            Position b = new Position();
            // one degree of latitude is 60 nautical miles
            a.Latitude_Fractional = 4800;
            b.Latitude_Fractional = 4900;
            MyGPS gps = new MyGPS();
            // 60 nautical miles is 60 x 1.852 = 111.12 km, or 69.05 statute miles.
            Assert.Equal(111.12m, Math.Round(gps.CalculateDistance(a, b, Units.Kilometers), 2));
            Assert.Equal(60m, Math.Round(gps.CalculateDistance(a, b, Units.Knots), 2));
            Assert.Equal(69.05m, Math.Round(gps.CalculateDistance(a, b, Units.Miles), 2));
            Assert.Equal(0m, gps.CalculateDistance(a, a, Units.Kilometers));
        }

        [Fact]
        public void NumbersReadWithADotInEveryCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as its decimal separator, so parsing 12.5 as 12.5 shows the
            // parser does not follow the culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(12.5m, Misc.ToDecimal("12.5"));
            }
            finally
            {
                // The culture is set back in finally so a failed assert does not leave de-DE on
                // the thread for later tests.
                Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Equal(1852m, Misc.NmToMeters(1));
            Assert.Equal(1m, Math.Round(Misc.MetersToMiles(1609.344m), 6));
        }

        [Fact]
        public void SpeedAveragesOverEveryReading()
        {
            Movement mov = new Movement();
            Assert.Equal(0m, mov.SpeedKnotsAverage);
            mov.SpeedKnots = 10;
            mov.NbSpeedValues++;
            mov.SpeedKnots = 20;
            mov.NbSpeedValues++;
            // Two readings of 10 and 20 knots average to 15; the last reading, 20, stays the
            // current speed.
            Assert.Equal(15m, mov.SpeedKnotsAverage);
            // Knots times 1.852 give km/h: 15 x 1.852 = 27.78 and 20 x 1.852 = 37.04.
            Assert.Equal(27.78m, mov.SpeedKphAverage);
            Assert.Equal(37.04m, mov.SpeedKph);
        }

        [Fact]
        public void BluetoothStandInFeedsTheParserOverTcp()
        {
            // The feed is on a free loopback port, written to the device file that
            // GWATCH_BT_DEVICES names.
            TcpListener feed = Fixture.BluetoothFeed("GPS Mouse", "00-0A-1B-2C-3D-4E");
            Variables.GPSDriver = 3;
            MyGPS gps = new MyGPS();
            // Driver 3 finds the paired device by this name and address and opens its feed over
            // TCP.
            gps.BTName = "GPS Mouse";
            gps.BTAddress = "00-0A-1B-2C-3D-4E";
            gps.Start();
            using (TcpClient client = feed.AcceptTcpClient())
            {
                byte[] data = System.Text.Encoding.ASCII.GetBytes(Fixture.Nmea("GPGGA,123520.00,5130.000,N,00007.500,W,1,08,0.9,35.0,M,46.9,M,,"));
                client.GetStream().Write(data, 0, data.Length);
                Fixture.WaitFor(() => gps.Pos != null && gps.Pos.Altitude == 35.0m);
                Assert.Equal(51.5m, gps.Pos.Latitude_Decimal);
                Assert.Equal(-0.125m, gps.Pos.Longitude_Decimal);
                gps.Dispose();
            }
            // Dispose ends the read, and the state must reach Stopped before Start is called
            // again.
            Fixture.WaitFor(() => gps.State == States.Stopped);

            // the same receiver started again reads every sentence once, and measures legs
            int fixes = 0;
            gps.Position += delegate(object s, Position p) { fixes++; };
            gps.Start();
            // Start connects on its own thread, so the test waits until the connection is pending
            // before it accepts.
            Fixture.WaitFor(() => feed.Pending());
            using (TcpClient client = feed.AcceptTcpClient())
            {
                byte[] data = System.Text.Encoding.ASCII.GetBytes(Fixture.Nmea("GPRMC,123521.00,A,5130.000,N,00007.500,W,010.0,0.0,141226,,"));
                client.GetStream().Write(data, 0, data.Length);
                Fixture.WaitFor(() => fixes == 1);
                // With only one fix there is no leg yet, so the distance is 0.
                Assert.Equal(0m, gps.CalculateDistance(Units.Knots));
                data = System.Text.Encoding.ASCII.GetBytes(Fixture.Nmea("GPRMC,123522.00,A,5131.000,N,00007.500,W,010.0,0.0,141226,,"));
                client.GetStream().Write(data, 0, data.Length);
                // The second fix is one minute of latitude further north, which is one nautical
                // mile.
                Fixture.WaitFor(() => gps.Pos.Latitude_Fractional == 5131.000m);
                // The pause gives a repeated sentence time to arrive, so fixes == 2 shows that
                // each sentence was read once.
                Thread.Sleep(100);
                Assert.Equal(2, fixes);
                Assert.Equal(1m, Math.Round(gps.CalculateDistance(Units.Knots), 4));
                gps.Dispose();
            }
            feed.Stop();
        }

        [Fact]
        public void BluetoothDeviceThatIsNotPairedIsReported()
        {
            TcpListener feed = Fixture.BluetoothFeed("GPS Mouse", "00-0A-1B-2C-3D-4E");
            // Only the device file matters here, so the listener is stopped at once.
            feed.Stop();
            Variables.GPSDriver = 3;
            MyGPS gps = new MyGPS();
            // The address matches the listed device but the name does not, and that is enough for
            // the device to be reported as not found.
            gps.BTName = "Other";
            gps.BTAddress = "00-0A-1B-2C-3D-4E";
            string error = "";
            gps.Error += delegate(object s, Exception ex, string message, string data) { error = message; };
            gps.Start();
            Fixture.WaitFor(() => error != "");
            Assert.Equal("Bluetooth device Other not found!", error);
        }

        [Fact]
        public void WindowsManagedReadsThePortTheDriverNames()
        {
            string port = Path.GetTempFileName();
            File.WriteAllText(port, Fixture.Nmea("GPGGA,123520.00,5130.000,N,00007.500,W,1,08,0.9,35.0,M,46.9,M,,"));
            // Driver 0 takes its port from the DriverInterface value under this key, here pointed
            // at the temporary file.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"System\CurrentControlSet\GPS Intermediate Driver\Multiplexer"))
                key.SetValue("DriverInterface", port);
            Variables.GPSDriver = 0;
            MyGPS gps = new MyGPS();
            ManualResetEvent stopped = Stopped(gps);
            gps.Start();
            Assert.True(stopped.WaitOne(10000));
            Assert.Equal(35.0m, gps.Pos.Altitude);
            File.Delete(port);
        }

        [Fact]
        public void PortThatCannotOpenIsReported()
        {
            Variables.GPSDriver = 2;
            MyGPS gps = new MyGPS();
            gps.ComPort = "/nonexistent/COM5:";
            string error = "";
            gps.Error += delegate(object s, Exception ex, string message, string data) { error = message; };
            gps.Start();
            // The error is already set when Start returns, so opening the port happens before
            // Start returns.
            Assert.StartsWith("Could not open the GPS port", error);
            Assert.Equal(States.Stopped, gps.State);
            // the options dispose of it; a later start is not refused
            gps.Dispose();
            Assert.Equal(States.Stopped, gps.State);
        }

        private class FailingStream : MemoryStream
        {
            public override int Read(byte[] buffer, int offset, int count)
            {
                throw new IOException("link lost");
            }
        }

        private class StreamGPS : GWatch.GPSBluetooth.GPS
        {
            /// <summary>
            /// Sets the protected gpsStream before Start, so the reader uses this stream.
            /// </summary>
            public void Start(Stream stream)
            {
                gpsStream = stream;
                Start();
            }
        }

        [Fact]
        public void ReadFailureOnALiveLinkIsReported()
        {
            StreamGPS gps = new StreamGPS();
            string error = "";
            gps.Error += delegate(object s, Exception ex, string message, string data) { error = message; };
            gps.Start(new FailingStream());
            Fixture.WaitFor(() => error != "");
            // The read failure is reported through Error, and the receiver then goes to Stopped.
            Assert.Equal("IOException while trying to read from GPS", error);
            Fixture.WaitFor(() => gps.State == States.Stopped);
        }
    }
}
