/*
 * Reads NMEA 0183 sentences from a GPS receiver, parses them into position, movement, fix and
 * satellite data, and raises events with the results. Start launches a run thread that resets the
 * parsed state and then does one of two things: it replays a demo text file line by line, or, for
 * a live run, it finds the paired Bluetooth device whose name and address match, opens its
 * serial-port service (or uses a stream set beforehand) and starts a reader thread. The reader
 * waits for the Running state and assembles bytes into lines. It passes each line through the
 * private DataReceived event to nmea, which validates the sentence and hands its fields to one
 * process_ method per sentence type. The run thread polls the state every 10 ms, and Stop aborts
 * that thread and closes the stream and radio itself. The parsed fields are written on the worker
 * threads and read through the properties and the distance, bearing and waypoint helpers.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;

using Microsoft.WindowsMobile.SharedSource.Bluetooth;

using GWatch.IO.Serial.GPS;


namespace GWatch.GPSBluetooth
{
    /// <summary>
    /// Every parsed value lives in instance fields that reset_gps_vars renews at the start of each
    /// run, and the state field decides whether Start does anything.
    /// </summary>
    public class GPS
    {
        /// <summary>
        /// Created by run for a live Bluetooth connection; its PairedDevices collection serves both
        /// the device lookup and the connection. Disposed on a failed lookup or connection, by
        /// Stop, and at the end of a polled run.
        /// </summary>
        private BluetoothRadio cp = null;
   
        /// <summary>
        /// The NMEA stream of a live run. A subclass that opens a port itself sets it before
        /// Start; otherwise the run connects it to the paired Bluetooth device.
        /// </summary>
        protected Stream gpsStream = null;
        /// <summary>
        /// Set by ConnectToSerialPortOfSelectedPairedDevice to the paired device whose serial-port
        /// service is opened.
        /// </summary>
        private BluetoothDevice gpsDevice = null;

        /* gps states */
        private States state = States.Stopped;

        /// <summary>
        /// Must equal the paired device's Name exactly; run matches on this and DeviceAddress
        /// together.
        /// </summary>
        private String devicename = "";
        /// <summary>
        /// Compared with BitConverter.ToString of the device's address bytes, so it must be written
        /// as two-digit uppercase hex bytes joined by hyphens, such as "0A-1B" for the bytes 0x0A
        /// and 0x1B.
        /// </summary>
        private String deviceaddress = "";

        /* Close serial port if true */
        private bool close = false;

        /// <summary>
        /// Path appended to by nmea when TraceOn is set: each sentence that passes the length, '$'
        /// and checksum tests is written as one line, whether its type is recognised or not.
        /// </summary>
        private string tracefile = "\\gpslog.txt";
        private bool traceon = false;
        private bool demomodeon = false;
        /// <summary>
        /// Relative path opened by load_demo_data; when the file does not exist the demo run ends
        /// at once without raising Error.
        /// </summary>
        private string demofile = "gpsdemo.txt";
        /// <summary>
        /// Holds the characters of the line being assembled across the reader's one-byte reads;
        /// cleared after each LF, but not by reset_gps_vars.
        /// </summary>
        private string strreceived = "";        

        /// <summary>
        /// Numbers each sentence that reaches OnGpsSentence; nmea wraps it so the value after
        /// int.MaxValue is 1.
        /// </summary>
        private int sentencecount = 0;

        /// <summary>
        /// Holds the message of the latest OnError call, whether or not anyone subscribes;
        /// reset_gps_vars clears it at each run.
        /// </summary>
        private string lasterror = "";

        /// <summary>
        /// False until CalculateDistance(Units) first stores a reference position. That first call
        /// measures the current point against itself and returns 0, and every later call measures
        /// from the position stored by the call before.
        /// </summary>
        private bool InitDistance = false;

        /// <summary>
        /// Only stored and returned by AutoDiscovery; no other code here reads it.
        /// </summary>
        private bool autodiscovery = true;

        /// <summary>
        /// Runs run under the name GPS_Lib; Stop aborts it and clears this reference.
        /// </summary>
        private System.Threading.Thread thrd = null;
        /// <summary>
        /// Runs cp_DataReceived under the name GPS_Loop, in live runs only; Stop checks whether it
        /// is alive to choose between Stopped and Stopping.
        /// </summary>
        private System.Threading.Thread thrd2 = null;

        /// <summary>
        /// Does nothing unless the state is Stopped; otherwise it starts run on a new below-normal
        /// thread and returns at once, and results arrive through the events.
        /// </summary>
        public void Start()
        {
            if (this.state != States.Stopped)
                return;

            thrd = new Thread(new ThreadStart(run));
            thrd.Priority = ThreadPriority.BelowNormal;
            thrd.Name = "GPS_Lib";

            thrd.Start();
        }

        /// <summary>
        /// Aborts the run thread, closes the stream and disposes the radio, then sets the state.
        /// The reader thread also calls it when its loop ends or a read fails, so it runs on either
        /// thread and can run twice in one run.
        /// </summary>
        public void Stop()
        {
            if (this.state == States.Stopping)
                return;

            // Any exception, including the one Abort throws when Start was never called and thrd
            // is null, skips the rest of these steps, and the empty catch hides it.
            try
            {
                thrd.Abort();
                thrd = null;

                if (gpsStream != null)
                {
                    gpsStream.Close();
                }
                if (cp != null)
                {
                    // Set before Dispose so that the reader loop, if it still gets a byte, breaks
                    // after it instead of reading on.
                    this.close = true;
                    cp.Dispose();
                }
            }
            catch
            { }

            // A demo run has no radio to close down, so it goes straight to Stopped, as does a run
            // whose reader has not started or has ended. A live run passes through Stopping until
            // its reader ends.
            if (demomodeon == true || thrd2 == null || !thrd2.IsAlive)
            {
                setstate = States.Stopped;
            }
            else
            {
                setstate = States.Stopping;
            }
        }
       

        /// <summary>
        /// Body of the run thread. The state goes to Opening, then to Running once the source is
        /// ready, and to Stopped at the end; a failed lookup or connection reports Error and goes
        /// straight to Stopped.
        /// </summary>
        private void run()
        {
            // open serial port           
            setstate = States.Opening;
            // Replaces pos and mov with new objects, so a previous run's values are not carried
            // into this one.
            reset_gps_vars();
            // Cleared so that a close flag left by an earlier Stop does not end the new reader
            // after its first byte.
            this.close = false;
            
            // Removed first, so that a run started again parses each sentence once.
            DataReceived -= new DataReceivedEventHandler(GPS_DataReceived);
            DataReceived += new DataReceivedEventHandler(GPS_DataReceived);
            // There are three sources. With DemoModeOn the demo file wins, even over a preset
            // stream; without it, a null stream means a Bluetooth connection and a non-null one is
            // read as it is.
            if (demomodeon == false && gpsStream == null)
            {
                /* connect to bluetooth device */
                cp = new BluetoothRadio();
                // The index found in this copied list is then used on cp.PairedDevices; both lists
                // come from enumerating the same collection, so their positions correspond.
                ArrayList paireddevices = PairedDevicesArrayList;
                bool found = false; int selected = -1;
                for (int i = 0; i < paireddevices.Count; i++)
                {
                    BluetoothDevice element = (BluetoothDevice)paireddevices[i];
                    if ((this.devicename == element.Name) && (this.deviceaddress == BitConverter.ToString(element.Address)))
                    {
                        found = true; selected = i;
                        break;
                    }
                }
                if (!found)
                {
                    OnError(null, "Bluetooth device " + this.devicename + " not found!", "");
                    setstate = States.Stopped; 
                    cp.Dispose();
                    return;
                }
                
                // While the state is Stopping, neither a connection nor a reader is started.
                if ((state != States.Stopping))
                {
                    // Tries the serial-port service up to five times; a false result means every
                    // try returned no stream.
                    if (!ConnectToSerialPortOfSelectedPairedDevice(selected))
                    {
                        OnError(null, "Could not connect to bluetooth device " + this.devicename + "!", ""); 
                        setstate = States.Stopped;
                        cp.Dispose();
                        return;
                    }

                    thrd2 = new Thread(new ThreadStart(cp_DataReceived));
                    thrd2.Priority = ThreadPriority.BelowNormal;
                    thrd2.Name = "GPS_Loop";
                    thrd2.Start();
                }
            }
            else if (demomodeon == false)
            {
                // A stream opened before Start is read by the same loop as a Bluetooth one.
                thrd2 = new Thread(new ThreadStart(cp_DataReceived));
                thrd2.Priority = ThreadPriority.BelowNormal;
                thrd2.Name = "GPS_Loop";
                thrd2.Start();
            }

            // Setting Running releases the reader, which waits in its Opening loop.
            if ((state == States.Opening) || (state == States.Stopping))
                setstate = States.Running;

            // read from serial port
            if (demomodeon == true)
            {
                load_demo_data();
            }
            else
            {
                // Polls every 10 ms until the state leaves Running.
                while (state == States.Running)
                {
                    Thread.Sleep(10);
                }
                this.gpsStream.Close();
                if (this.cp != null)
                {
                    this.cp.Dispose();
                    this.cp = null;
                }
            }

            /* we should only stop if we get here */
            setstate = States.Stopped;            
            
        }
        
        /// <summary>
        /// Reader loop of a live run. It reads one byte at a time, joins bytes into lines ended by
        /// LF and raises DataReceived for each, so nmea runs on this thread. Whatever ends it (a
        /// closed stream, a read error or the close flag), it calls Stop and leaves the state
        /// Stopped.
        /// </summary>
        private void cp_DataReceived()
        {
            // The run thread starts this loop before it sets Running, so the loop waits for it.
            while (state == States.Opening) Thread.Sleep(10);
            // Any other state, such as Stopping after a Stop made while this loop waited, ends the
            // reader before any read.
            if (state != States.Running) return;
            string charread = "";
            string strtosend = "";

            // One byte per Read, so every LF is seen as soon as it arrives.
            Byte[] buffer = new Byte[1];
            
            if (gpsStream.CanRead)
            {
                for (int i = 0; i < buffer.Length; i++)
                {
                    buffer[i] = 0;
                }
                try
                {
                    // A zero-byte read, used here only to turn a connection that is already broken
                    // into an exception before the main loop.
                    gpsStream.Read(buffer, 0, 0);
                }
                catch (System.IO.IOException ex)
                {
                    // Reported through Error, since nothing catches an exception on this thread.
                    if(ex.InnerException is System.Net.Sockets.SocketException)
                    {
                        int errorCode = ((SocketException)ex.InnerException).ErrorCode;
                        Stop();
                        // Assigned directly, not through setstate, so it raises no GpsCommState;
                        // the Stop call just before raises one unless the state was already
                        // Stopping.
                        state = States.Stopped;
                        OnError(ex, String.Format("SocketException - error code: {0}", errorCode), "");
                        return;
                    }
                    else
                    {
                        Stop();
                        state = States.Stopped;
                        OnError(ex, "IOException while trying to read from GPS", "");
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // Unlike the two handlers above, this one does not return, so the main loop
                    // below still runs and reports its own failure if the stream is unusable.
                    Stop();
                    state = States.Stopped;
                    OnError(ex, "Error in cp_DataReceived Read 0 Bytes", "");
                }
                
                try
                {
                    // Read returns 0 at the end of the stream, which ends the loop normally.
                    while (gpsStream.Read(buffer, 0, buffer.Length) > 0)
                    {
                        // ASCII decoding turns any byte above 0x7F into '?', so the line no longer
                        // holds the byte that was sent.
                        charread = Encoding.ASCII.GetString(buffer, 0, 1);
                        if (charread == "\n")
                        {
                            // The CR of a CR LF line ending is dropped; a LF with nothing before it
                            // sends an empty line.
                            strtosend = strreceived.TrimEnd('\r');
                            OnDataReceived(strtosend);
                            strtosend = "";
                            strreceived = "";
                        }
                        else
                        {
                            // The line grows with no limit here; nmea later rejects any line over
                            // 82 characters.
                            strreceived = strreceived + charread;
                        }
                        // Checked after each byte, so a Stop on another thread ends the loop at
                        // the next byte, or when the closed stream makes Read fail.
                        if (this.close == true)
                        {
                            break;
                        }
                    }
                    // End of stream and the close flag both stop the run in the same way.
                    Stop();
                    state = States.Stopped;
                }
                catch (Exception ex)
                {
                    Stop();
                    state = States.Stopped;
                    OnError(ex, "Error in cp_DataReceived", "");
                }

            }
            else
            {
                Stop();
                state = States.Stopped;                
            }
        }
        
        /// <summary>
        /// Runs on whichever thread raised DataReceived: the reader in a live run, the run thread
        /// in a demo.
        /// </summary>
        private void GPS_DataReceived(object sender, string data)
        {
            nmea(data);
        }


        /// <summary>
        /// Great-circle distance between two positions, using their decimal degrees. Example: 0°,0°
        /// to 0°,1° gives v1 = 0 and v2 = cos 1°, so the angle is 1° and the result is 60 nautical
        /// miles, which is then converted to the chosen unit.
        /// </summary>
        public decimal CalculateDistance(Position pos1, Position pos2, Units unit)
        {
            double lat1 = (double)pos1.Latitude_Decimal;
            double lat2 = (double)pos2.Latitude_Decimal;
            double lon1 = (double)pos1.Longitude_Decimal;
            double lon2 = (double)pos2.Longitude_Decimal;
            // Identical points return 0 without reaching Acos.
            if ((lat1 == lat2) && (lon1 == lon2))
            {
                return 0;
            }
            // π/180, which converts degrees to radians.
            double degtorad = 0.017453292519943295;
            lat1 = lat1 * degtorad;
            lat2 = lat2 * degtorad;
            lon1 = lon1 * degtorad;
            lon2 = lon2 * degtorad;
            double v1 = Math.Sin(lat1) * Math.Sin(lat2);
            double v2 = Math.Cos(lat1) * Math.Cos(lat2) * Math.Cos(lon2 - lon1);
            // Spherical law of cosines. The central angle in degrees times 60 gives nautical
            // miles, since one arc minute is one nautical mile; 1 degree of latitude gives 60.
            // Metres are divided by 1000 into kilometres.
            double v = 60 * (Math.Acos(v1 + v2)) / degtorad;
            switch (unit)
            {
                case Units.Miles: // Distance in miles
                    return GWatch.IO.Serial.GPS.Misc.NmToMiles((decimal)v);
                case Units.Kilometers: // Distance in kilometres
                    return (((GWatch.IO.Serial.GPS.Misc.NmToMeters((decimal)v)) / 1000));
                // Knots returns the distance in nautical miles, with no time involved.
                case Units.Knots: // Distance in knots
                    return GWatch.IO.Serial.GPS.Misc.ToDecimal((decimal)v);
            }
            // Any other unit gives 0.
            return 0;
        }

        /// <summary>
        /// Distance moved since the previous call, measured from the position stored in
        /// pos.Latitude_Decimal_Mem and Longitude_Decimal_Mem; that memory is then moved to the
        /// current position. See InitDistance for the first call.
        /// </summary>
        public decimal CalculateDistance(Units unit)
        {
            // With zero speed nothing is measured and the stored position is left as it was, so
            // any change of position while speed reads zero is counted by the next call that sees
            // speed.
            if (mov.SpeedKnots == 0)
            {
                return 0;
            }
            double lat1 = (double)pos.Latitude_Decimal_Mem;
            double lat2 = (double)pos.Latitude_Decimal;
            double lon1 = (double)pos.Longitude_Decimal_Mem;
            double lon2 = (double)pos.Longitude_Decimal;
            // No change since the stored position gives 0, and InitDistance stays as it was.
            if ((lat2 == lat1) && (lon2 == lon1))
            {
                return 0;
            }

            double firstlat; // Latitude of first place
            if (InitDistance == true)
            {
                firstlat = lat1;
            }
            else
            {
                firstlat = lat2;
            }
            // The current position becomes the start for the next call before this result is
            // computed.
            pos.Latitude_Decimal_Mem = pos.Latitude_Decimal;

            double firstlng; // Longitude of first place
            if (InitDistance == true)
            {
                firstlng = lon1;
            }
            else
            {
                firstlng = lon2;
            }
            pos.Longitude_Decimal_Mem = pos.Longitude_Decimal;

            if (InitDistance == false)
            {
                InitDistance = true;
            }

            // True on every first call, since the start is then the current point itself.
            if ((firstlat == lat2) && (firstlng == lon2))
            {
                return 0;
            }

            double degtorad = 0.017453292519943295;
            firstlat = firstlat * degtorad;
            lat2 = lat2 * degtorad;
            firstlng = firstlng * degtorad;
            lon2 = lon2 * degtorad;
            double d1 = Math.Sin(firstlat) * Math.Sin(lat2);
            double d2 = Math.Cos(firstlat) * Math.Cos(lat2);
            double d3 = Math.Cos(lon2 - firstlng);
            // Same formula as CalculateDistance(Position, Position, Units).
            double v = 60 * (Math.Acos(d1 + (d2 * d3))) / degtorad;
            switch (unit)
            {
                case Units.Miles: // Distance in miles
                    return GWatch.IO.Serial.GPS.Misc.NmToMiles((decimal)v);
                case Units.Kilometers: // Distance in kilometres
                    return (((GWatch.IO.Serial.GPS.Misc.NmToMeters((decimal)v)) / 1000));
                case Units.Knots: // Distance in knots
                    return GWatch.IO.Serial.GPS.Misc.ToDecimal((decimal)v);
            }
            return 0;
        }

        /// <summary>
        /// Estimates distance as elapsed time times average speed. TimeSAT and TimePC are earlier
        /// seconds-of-day readings of the satellite time and the local clock; the satellite one is
        /// used while pos.SatTime has a nonzero time of day. Example: 1800 s at an average of 10
        /// knots gives 1800 × 10 / 3600 = 5 nautical miles.
        /// </summary>
        public decimal CalculateDistance(double TimePC, double TimeSAT, Units unit)
        {
            // With no average speed yet, the result is 0 for every unit.
            if (mov.SpeedKnotsAverage == 0)
            {
                return 0;
            }

            double timediff;

            if (pos.SatTime.TimeOfDay.TotalSeconds != 0)
            {
                timediff = pos.SatTime.TimeOfDay.TotalSeconds-TimeSAT;
            }
            else
            {
                timediff = System.DateTime.Now.TimeOfDay.TotalSeconds - TimePC;
            }


            switch (unit)
            {
                case Units.Miles: // Distance in miles
                    return Misc.ToDecimal(timediff) * mov.SpeedMphAverage / 3600;
                case Units.Kilometers: // Distance in kilometres
                    return Misc.ToDecimal(timediff) * mov.SpeedKphAverage / 3600;
                case Units.Knots: // Distance in knots
                    return Misc.ToDecimal(timediff) * mov.SpeedKnotsAverage / 3600;
            }
            return 0;
        }


        /// <summary>
        /// Opens the serial-port service of the paired device at the given index, trying Connect up
        /// to five times with no pause between tries; cp must already exist. Each null result
        /// raises the counter by one, and the fifth null sets the result to false. Any non-null
        /// stream ends the loop with true and stays in gpsStream.
        /// </summary>
        public bool ConnectToSerialPortOfSelectedPairedDevice(int selectedIndex)
        {
            bool result = true;
            if ((gpsDevice = (BluetoothDevice)cp.PairedDevices[selectedIndex]) == null)
            {
                return false;
            }
            else
            {

                int nbrtries = 0;
                int nbrtriesmax = 5;

                while (((gpsStream = gpsDevice.Connect(StandardServices.SerialPortServiceGuid)) == null) && (nbrtries < nbrtriesmax))
                {
                    nbrtries++;
                    if (nbrtries >= nbrtriesmax)
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Copies each paired device into a new BluetoothDevice holding only its name and address,
        /// in enumeration order; cp must already exist.
        /// </summary>
        public ArrayList PairedDevicesArrayList
        {
            get
            {
                ArrayList GPSDevs = new ArrayList();
                foreach (BluetoothDevice dev in cp.PairedDevices)
                {
                    GPSDevs.Add(new BluetoothDevice(dev.Name, dev.Address));
                }
                return GPSDevs;
                             
            }
        }




        /* gps internal event handlers */

        private delegate void DataReceivedEventHandler(object sender, string data);
        public delegate void ErrorEventHandler(object sender, Exception exception, string message, string gps_data);
        public delegate void GpsAutoDiscoveryEventHandler(object sender, AutoDiscoverStates state, string port, GWatch.IO.Serial.BaudRates bauds);
        public delegate void GpsCommStateEventHandler(object sender, GpsCommStateEventArgs e);
        public delegate void GpsSentenceEventHandler(object sender, GpsSentenceEventArgs e);
        public delegate void GpsStatusEventHandler(object sender, StatusType GpsStatus);
        public delegate void MovementEventHandler(object sender, Movement mov);
        public delegate void PositionEventHandler(object sender, Position pos);
        public delegate void SatelliteEventHandler(object sender, Satellite[] satellites);
         
        /// <summary>
        /// Every event here is raised on a worker thread (the reader or the run thread), so a
        /// Windows Forms handler must use Control.Invoke or BeginInvoke before touching controls.
        /// </summary>
        public event GpsSentenceEventHandler GpsSentence;
        /// <summary>
        /// Carries each assembled or demo line; its only handler, GPS_DataReceived, is attached by
        /// run.
        /// </summary>
        private event DataReceivedEventHandler DataReceived;
        public event GpsCommStateEventHandler GpsCommState;
        /// <summary>
        /// Raised after each recognised sentence with the same pos object every time, which the
        /// parser keeps changing after the handler returns.
        /// </summary>
        public event PositionEventHandler Position;
        public event MovementEventHandler Movement;
        /// <summary>
        /// Raised once per complete GSV cycle, after the last sentence of the group has been
        /// stored.
        /// </summary>
        public event SatelliteEventHandler Satellite;
        public event ErrorEventHandler Error;

        
        /**
         * protected event handlers
         */
        protected virtual void OnGpsSentence(GpsSentenceEventArgs e)
        {
            if (GpsSentence != null)
                GpsSentence(this, e);
        }

        protected virtual void OnGpsCommState(GpsCommStateEventArgs e)
        {
            if (GpsCommState != null)
                GpsCommState(this, e);
        }

        protected virtual void OnPosition(Position pos)
        {
            if (Position != null)
                Position(this, pos);
        }

        protected virtual void OnMovement(Movement mov)
        {
            if (Movement != null)
                Movement(this, mov);
        }

        protected virtual void OnSatellites(Satellite[] satellites)
        {
            if (Satellite != null)
                Satellite(this, satellites);
        }

        /// <summary>
        /// Stores the message even when nobody subscribes, so LastError can be read instead of
        /// handling Error. Called from inside nmea's handlers too, on the worker thread.
        /// </summary>
        protected virtual void OnError(Exception exception, string message, string gps_data)
        {
            lasterror = message;
            if (Error != null)
                Error(this, exception, message, gps_data);
        }

        protected virtual void OnDataReceived(string data)
        {
            if (DataReceived != null)
                DataReceived(this, data);
        }

        public bool AutoDiscovery
        {
            get { return this.autodiscovery; }
            set { this.autodiscovery = value; }
        }

        public Satellite[] Satellites
        {
            get { return this.satellites; }
        }

        /// <summary>
        /// Returns the object that the parser updates; each run replaces it with a new one.
        /// </summary>
        public Position Pos
        {
            get { return this.pos; }
        }

        private Movement Mov
        {
            get { return this.mov; }
        }

        public string DeviceName
        {
            get { return this.devicename; }
            set { devicename = value; }
        }

        public string DeviceAddress
        {
            get { return this.deviceaddress; }
            set { deviceaddress = value; }
        }

        public bool TraceOn
        {
            get { return this.traceon; }
            set { this.traceon = value; }
        }

        /// <summary>
        /// Write-only; run reads it when it picks its source, so it must be set before Start.
        /// </summary>
        public bool DemoModeOn
        {
            set { this.demomodeon = value; }
        }

        public string DemoFile
        {
            get { return this.demofile; }
            set { demofile = value; }
        }

        public string TraceFile
        {
            get { return this.tracefile; }
            set { tracefile = value; }
        }

        public States State
        {
            get
            {
                return this.state;
            }
        }

        /// <summary>
        /// Warning until an RMC or GLL sentence reports status A; it is not reset between runs.
        /// </summary>
        public StatusType GpsState
        {
            get
            {
                return this.gpsstatus;
            }
        }

        /// <summary>
        /// Every state change made through this raises GpsCommState on the calling thread.
        /// </summary>
        private States setstate
        {
            set
            {
                this.state = value;
                OnGpsCommState(new GpsCommStateEventArgs(value));
            }
        }

        public string LastError
        {
            get { return lasterror; }
        }

        /// <summary>
        /// Only stored and returned here; no parsing code reads it.
        /// </summary>
        public decimal HdopMaxError
        {
            get { return this.hdopmaxerror; }
            set { this.hdopmaxerror = value; }
        }

        /// <summary>
        /// 50 until a GSA or GGA sentence gives a value; whichever of the two arrived last wins.
        /// </summary>
        public decimal Hdop
        {
            get { return this.hdop; }
        }

        public decimal Vdop
        {
            get { return this.vdop; }
        }

        public decimal Pdop
        {
            get { return this.pdop; }
        }

        /// <summary>
        /// Satellites in view from the latest GSV sentence; it keeps its value across runs, since
        /// reset_gps_vars does not clear it.
        /// </summary>
        public int SatInView
        {
            get { return nbsatinview; }
        }

        public Fix_Mode FixMode
        {
            get { return this.fixmode; }
        }

        public Fix_Indicator FixIndicator
        {
            get { return this.fixindicator; }
        }

        public Fix_Type FixType
        {
            get { return this.fixtype; }
        }

        public Fix_TypeMode FixTypeMode
        {
            get { return this.fixtypemode; }
        }


        public Position WayPoint
        {
            get { return this.waypoint; }
            set { this.waypoint = value; }
        }

        /// <summary>
        /// Each read recomputes distance, bearing and course correction from the current pos, mov
        /// and WayPoint. With no waypoint it returns the last computed value, or 0 after a reset.
        /// </summary>
        public decimal DistanceToWayPoint
        {
            get
            {
                calculate_waypoint();
                return distancetowaypoint;
            }
        }

        public decimal BearingToWayPoint
        {
            get
            {
                calculate_waypoint();
                return bearingtowaypoint;
            }
        }

        public decimal CourseCorrection
        {
            get
            {
                calculate_waypoint();
                return coursecorrection;
            }
        }

        /// <summary>
        /// Called at the start of each run. Satellites is set to null so the next GSA or GSV
        /// allocates a fresh array; waypoint, hdopmaxerror, gpsstatus, nbsatinview and the fix
        /// fields are kept.
        /// </summary>
        private void reset_gps_vars()
        {
            sentencecount = 0;
            pos = null;
            pos = new Position();
            mov = null;
            mov = new Movement();
            satellites = null;
            lasterror = "";
            distancetowaypoint = 0;
            bearingtowaypoint = 0;
            coursecorrection = 0;
            InitDistance = false;
           
            // Starting DOP values until a GSA or GGA sentence supplies real ones.
            this.pdop = 50;
            this.hdop = 50;
            this.vdop = 50;
        }

        /// <summary>
        /// Replays the demo file on the run thread, one DataReceived per line, as fast as parsing
        /// allows and with no timing. ReadLine already drops the line ending, so no CR needs
        /// trimming.
        /// </summary>
        private void load_demo_data()
        {
            if (!File.Exists(demofile))
            {
                // Stopping here is followed by Stopped once run resumes.
                setstate = States.Stopping;
                return;
            }

            StreamReader sr = File.OpenText(demofile);
            string strline = "";
            while (((strline = sr.ReadLine()) != null) && (state == States.Running))
            {
                OnDataReceived(strline);
            }
            sr.Close();

            // run sets Stopped again after this returns, so a finished demo raises GpsCommState
            // with Stopped twice.
            setstate = States.Stopped;
        }

        /// <summary>
        /// Refreshes the three waypoint fields. Course correction is bearing minus track, folded
        /// into -180..180: bearing 10 and track 350 give -340, raised to 20; bearing 350 and track
        /// 10 give 340, lowered to -20.
        /// </summary>
        private void calculate_waypoint()
        {
            if ((pos == null) || (waypoint == null))
                return;

            // Distance here is always in kilometres.
            distancetowaypoint = CalculateDistance(pos, waypoint, GWatch.IO.Serial.GPS.Units.Kilometers);
            bearingtowaypoint = CalculateBearing(pos, waypoint);

            coursecorrection = bearingtowaypoint - mov.Track;

            if (coursecorrection < -180)
                coursecorrection = coursecorrection + 360;


            if (coursecorrection > 180)
                coursecorrection = coursecorrection - 360;
        }

        /// <summary>
        /// Initial great-circle bearing from pos1 to pos2, in degrees clockwise from north, from 0
        /// to 360; identical points give 0. Example: 0°,0° to 0°,1° gives Atan2(sin 1°, 0) = 90,
        /// due east; a due-west result of -90 becomes 270.
        /// </summary>
        public decimal CalculateBearing(Position pos1, Position pos2)
        {
            double DegTorad = (2 * Math.PI) / 360;
            double lat1 = (double)pos1.Latitude_Decimal * DegTorad;
            double lat2 = (double)pos2.Latitude_Decimal * DegTorad;
            double lon1 = (double)pos1.Longitude_Decimal * DegTorad;
            double lon2 = (double)pos2.Longitude_Decimal * DegTorad;
            if ((lat1 == lat2) && (lon1 == lon2))
            {
                return 0;
            }
            double angle = ((Math.Atan2((Math.Sin(lon2 - lon1) * Math.Cos(lat2)), ((Math.Cos(lat1) * Math.Sin(lat2)) - (Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(lon2 - lon1))))) / DegTorad);
            if (angle < 0)
            {
                angle = angle + 360;
            }
            return (decimal)angle;
        }


        private Position waypoint;

        private decimal distancetowaypoint = 0;
        private decimal bearingtowaypoint = 0;
        private decimal coursecorrection = 0;           



        /// <summary>
        /// Validates one line and dispatches it. It rejects empty lines, lines not starting with
        /// '$' and lines over 82 characters, and checks the checksum when a '*' is present. For
        /// every sentence that passes it raises GpsSentence and writes the trace, then parses
        /// GPRMC, GPGGA, GPGSA, GPGSV, GPGLL and GPVTG. Returns true for any sentence that passes,
        /// parsed or not.
        /// </summary>
        private bool nmea(string gps_data)
        {
            try
            {
                if (gps_data.Length == 0)
                    return false;
                if (gps_data[0] != '$')
                    return false;
                // 82 is the NMEA sentence limit including '$' and the CR LF; here the line ending
                // has already been stripped.
                if (gps_data.Length > 82)
                    return false;

                /* remove $ */
                string str = gps_data.Substring(1);

                /* get checksum */
                int index = str.IndexOf('*');
                // Without '*' the sentence is accepted unchecked. Example: "ABC*40" splits into
                // the checksum text "40" and the body "ABC".
                if (index >= 0)
                {
                    /* get checksum */
                    string gps_checksum = str.Substring(index + 1);

                    /* chop off checksum */
                    str = str.Substring(0, str.Length - gps_checksum.Length - 1);

                    /* is checksum good? */
                    if (!checksum(str, gps_checksum))
                    {
                        OnError(null, "Checksum failed on: '" + gps_data + "'",gps_data);
                        return false;
                    }
                }

                /* split sentence at commas */
                string[] parts = str.Split(new char[] { ',' });

                /* first element is sentence header */
                string sentence_header = parts[0];

                /* assign parts array without first element into strdata */
                ArrayList temp_parts = new ArrayList();
                // strdata holds the fields after the header, so strdata[0] is the first data
                // field; each process_ method indexes from there.
                for (int i = 1; i < parts.Length; i++)
                {
                    temp_parts.Add(parts[i]);
                }
                string[] strdata = (string[])temp_parts.ToArray(typeof(String));
                temp_parts = null;

                /* sentence count */
                if (sentencecount == int.MaxValue)
                    sentencecount = 0;
                sentencecount = sentencecount + 1;

                /* fire sentence event */
                OnGpsSentence(new GpsSentenceEventArgs(gps_data, sentencecount));

                if (traceon == true)
                { 
                    // The file is opened, appended to and closed once per sentence.
                    StreamWriter stw = File.AppendText(this.tracefile);
                    stw.WriteLine(gps_data);
                    stw.Close();
                }

                /* traite the data */
                switch (sentence_header)
                {
                    // Only the GP talker prefix is matched; a sentence such as GNRMC goes to
                    // default and raises no Position or Movement event.
                    case "GPRMC":
                        process_gprmc(strdata, gps_data);
                        break;
                    case "GPGGA":
                        process_gpgga(strdata, gps_data);
                        break;
                    case "GPGSA":
                        process_gpgsa(strdata, gps_data);
                        break;
                    case "GPGSV":
                        if (process_gpgsv(strdata, gps_data))
                            OnSatellites(satellites);
                        break;
                    case "GPGLL":
                        process_gpgll(strdata, gps_data);
                        break;
                    case "GPVTG":
                        process_gpvtg(strdata, gps_data);
                        break;
                    // Unrecognised headers return before the Position and Movement events.
                    default:
                        return true;
                }

                /* send data to gui */
                OnPosition(pos);
                // Movement follows Position for every recognised type, GSA and GSV included; an
                // exception thrown by any event handler lands in the catch below.
                OnMovement(mov);

                return true;
            }
            catch (Exception ex)
            {
                OnError(ex, "Error in nmea", gps_data);
                return false;
            }
        }

        /// <summary>
        /// XOR of every character between '$' and '*', compared with the hex text after '*'.
        /// Example: 'A' 0x41 ^ 'B' 0x42 = 0x03, ^ 'C' 0x43 = 0x40, so "ABC" passes with "40"; text
        /// that is not hex fails.
        /// </summary>
        private bool checksum(string strtocheck, string strchecksum)
        {
            int sum = 0;
            for (int i = 0; i < strtocheck.Length; i++)
            {
                sum = sum ^ strtocheck[i];
            }

            int numchecksum = 0;
            try
            {
                numchecksum = Convert.ToInt32(strchecksum, 16);
            }
            catch
            {
                return false;
            }

            return (sum == numchecksum);
        }

        /// <summary>
        /// Stores satellites from one GSV sentence. strdata[0] is the sentence total, [1] this
        /// sentence's number and [2] the count in view, followed from [3] by groups of four fields:
        /// ID, elevation, azimuth and SNR. Returns true only after the last sentence of a cycle, so
        /// Satellite is raised once per cycle.
        /// </summary>
        private bool process_gpgsv(string[] strdata, string gpsdata)
        {
            try
            {
                /*
                 GSV,2,1,08,
                 01,40,083,46,
                 11,54,296,17,
                 6a,09614e2e                
                        */
                int numSentences = 0;
                int sentenceNumber = 0;

                //get number of sentences
                if (strdata[0].Length > 0)
                    numSentences = Convert.ToInt32(strdata[0]);

                //get the sentence number
                if (strdata[1].Length > 0)
                    sentenceNumber = Convert.ToInt32(strdata[1]);

                //get num satellites inview
                if (strdata[2].Length > 0)
                {
                    nbsatinview = Convert.ToInt32(strdata[2]);
                    /* setup satellite if necessary */
                    if (satellites == null)
                        setupsats(nbsatinview);
                }

                // A sentence number of 0, or no satellites in view, stores nothing and reports no
                // cycle end.
                if (sentenceNumber == 0 || nbsatinview == 0)
                    return false;

                /*
                    Example GPS when 2 out of 3 satellites are used in the fix
                        $GPGSV,2,1,08,01,40,083,46,02,17,308,41,12,07,344,39,14,22,228,45*75
                        $GPGSV,2,2,08,04,38,231,44,17,45,237,45,25,40,251,48,01,09614e2e*7F                
                */

                /* calc first satellite sentence to begin storing data */
                int sentstart = nbsatinview - ((sentenceNumber - 1) * 4) - 1;
                // Entries fill downward from index nbsatinview - 1, so the first satellite
                // reported lands highest. With 10 in view, sentence 1 gives sentstart 9 and fills
                // 9..6, and sentence 2 gives 5 and fills 5..2. Sentence 3 gives 1, and since 1 <
                // 4, numtogo = 10 - 8 = 2, filling 1 and 0.
                int numtogo;

                /* all four satellites in this sentence*/
                if (sentstart >= 4)
                {
                    numtogo = 4;
                }
                else
                {
                    /* less than four satellites in this sentence */
                    numtogo = nbsatinview - ((sentenceNumber - 1) * 4);
                }

                int loc = 0;
                /* this loop will process each satellite sentence and store the results */
                for (int x = 1; x <= numtogo; x++)
                {
                    // loc moves four fields per satellite. A sentence with fewer groups than
                    // numtogo throws and is reported through Error, keeping the groups already
                    // stored; more than 30 in view overruns the 30-entry array in the same way.
                    if (strdata[(loc + 3)].Length > 0)
                    {
                        satellites[sentstart].ID = Convert.ToInt32(strdata[(loc + 3)]);
                    }
                    if (strdata[(loc + 4)].Length > 0)
                    {
                        satellites[sentstart].Elevation = Convert.ToInt32(strdata[(loc + 4)]);
                    }
                    if (strdata[(loc + 5)].Length > 0)
                    {
                        satellites[sentstart].Azimuth = Convert.ToInt32(strdata[(loc + 5)]);
                    }
                    // An empty SNR field is stored as 0 rather than keeping the old value.
                    if (strdata[(loc + 6)].Length > 0)
                    {
                        satellites[sentstart].SNR = Convert.ToInt32(strdata[(loc + 6)]);
                    }
                    else
                        satellites[sentstart].SNR = 0;

                    loc = loc + 4;
                    sentstart--;
                }

                /* return if this is the last sentence */
                return (numSentences == sentenceNumber);
            }
            catch (Exception ex)
            {
                OnError(ex, "Error in process_gpgsv", gpsdata);
                return false;
            }
        }

        /// <summary>
        /// Reads the fix mode, the fix dimension, the IDs of up to 12 satellites used in the fix
        /// (strdata[2]..[13]) and PDOP, HDOP and VDOP at [14]..[16]. Fields before a missing or bad
        /// one keep their new values, since the catch only reports the error.
        /// </summary>
        private void process_gpgsa(string[] strdata, string gpsdata)
        {
            try
            {
                /*
                    process mode 1: auto/manual
                    process if gps this sentence is , 2 : 2d/3d
                    process if gps this sentence 3/4: NoFix/2d/3d 4 not used
                */

                if (strdata[0].Length > 0)
                {
                    // Any mode other than 'A' counts as Manual.
                    if (strdata[0][0] == 'A')
                        fixmode = Fix_Mode.Auto;
                    else
                        fixmode = Fix_Mode.Manual;
                }

                if (strdata[1].Length > 0)
                {
                    switch (Convert.ToInt32(strdata[1]))
                    {
                        case 1:
                            fixindicator = Fix_Indicator.NotSet;
                            fixtype = Fix_Type.NotSet;
                            break;
                        case 2:
                            fixindicator = Fix_Indicator.Mode2D;
                            fixtype = Fix_Type.NoAltitude;
                            break;
                        case 3:
                            fixindicator = Fix_Indicator.Mode3D;
                            fixtype = Fix_Type.WithAltitude;
                            break;
                        default:
                            fixindicator = Fix_Indicator.NotSet;
                            fixtype = Fix_Type.NotSet;
                            break;
                    }
                }

                /*  while we are at it lets setup the SatellitesInView array
                    setup satellites if necessary */
                if (satellites == null)
                {
                    // Counts non-empty ID fields only to decide whether to allocate; with none,
                    // satellites stays null and the marking below is skipped.
                    nbsatused = 0;
                    for (int i = 0; i < 12; i++)
                    {
                        string islive = strdata[i + 2];
                        if (islive != "")
                            nbsatused = nbsatused + 1;
                    }
                    // if any satellites are reported setup satellite data
                    setupsats(nbsatused);
                }


                // Every entry is first marked inactive, then each listed ID is marked active with
                // a channel equal to its slot, 1..12. Empty slots are skipped, so an ID in the
                // third slot gets channel 3 even when the first two are empty.
                if (satellites != null)
                {
                    foreach (Satellite o in satellites)
                    {
                        o.Active = false;
                        o.Channel = 0;
                    }

                    nbsatused = 0;
                    for (int i = 0; i < 12; i++)
                    {
                        string islive = strdata[i + 2];
                        if (islive != "")
                        {
                            nbsatused = nbsatused + 1;
                            setsat(Convert.ToInt32(islive), i + 1);
                        }
                    }
                }

                // Empty DOP fields keep their previous values.
                if (strdata[14].Length > 0)
                    pdop = Misc.ToDecimal(strdata[14]);

                if (strdata[15].Length > 0)
                    hdop = Misc.ToDecimal(strdata[15]);

                if (strdata[16].Length > 0)
                    vdop = Misc.ToDecimal(strdata[16]);
            }
            catch (Exception ex)
            {
                OnError(ex, "Error in process_gpgsa", gpsdata);
            }
        }

        /// <summary>
        /// Marks one satellite active on a channel. An existing entry with the same ID is updated;
        /// otherwise the first entry with ID 0 is claimed. ID 0 is ignored, and with no free entry
        /// the ID is dropped.
        /// </summary>
        private void setsat(int id, int channel)
        {
            /* return if not a valid id */
            if (id == 0)
                return;

            /* first search for this satellite */
            bool found = false;
            foreach (Satellite o in satellites)
            {
                if (o.ID == id)
                {
                    o.Active = true;
                    o.Channel = channel;
                    found = true;
                    break;
                }
            }
            /* if found return */
            if (found)
                return;

            /* if not found add to first empty one found */
            foreach (Satellite o in satellites)
            {
                if (o.ID == 0)
                {
                    o.ID = id;
                    o.Active = true;
                    o.Channel = channel;
                    found = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Allocates 30 Satellite entries whatever the count, which only decides whether to
        /// allocate at all; zero leaves satellites null.
        /// </summary>
        private void setupsats(int numsats)
        {
            if (numsats == 0)
                return;

            satellites = new Satellite[30];
            /* create storage for the satallite objects */
            for (int i = 0; i < satellites.Length; i++)
            {
                satellites[i] = new Satellite();
            }
        }

        /// <summary>
        /// GGA fields from strdata[0] are: time, latitude, N/S, longitude, E/W, fix quality,
        /// satellites used, HDOP and altitude, then geoid separation at [10]; the unit fields are
        /// skipped. Each empty field leaves the previous value.
        /// </summary>
        private void process_gpgga(string[] strdata, string gpsdata)
        {
            try
            {
                if (strdata[0].Length > 0)
                    settime(strdata[0]);

                if (strdata[1].Length > 0)
                    pos.Latitude_Fractional = Misc.ToDecimal(strdata[1]);

                if (strdata[2].Length > 0)
                {
                    // Anything other than 'N' is taken as South; likewise, below, anything other
                    // than 'W' is East.
                    if (strdata[2][0] == 'N')
                        pos.DirectionLatitude = CardinalDirection.North;
                    else
                        pos.DirectionLatitude = CardinalDirection.South;
                }

                if (strdata[3].Length > 0)
                    pos.Longitude_Fractional = Misc.ToDecimal(strdata[3]);

                if (strdata[4].Length > 0)
                {
                    if (strdata[4][0] == 'W')
                        pos.DirectionLongitude = CardinalDirection.West;
                    else
                        pos.DirectionLongitude = CardinalDirection.East;
                }

                if (strdata[5].Length > 0)
                {
                    switch (Convert.ToInt32(strdata[5]))
                    {
                        /*
                        0 Not Set
                        1 SPS Mode
                        2 DSPS Mode
                        3 PPS Mode
                        4 RTK Mode
                        */

                        case 0:
                            fixtypemode = Fix_TypeMode.NotSet;
                            break;
                        case 1:
                            fixtypemode = Fix_TypeMode.SPS;
                            break;
                        case 2:
                            fixtypemode = Fix_TypeMode.DSPS;
                            break;
                        case 3:
                            fixtypemode = Fix_TypeMode.PPS;
                            break;
                        case 4:
                            fixtypemode = Fix_TypeMode.RTK;
                            break;
                        default:
                            fixtypemode = Fix_TypeMode.NotSet;
                            break;
                    }
                }

                // Overwrites the count that GSA derived; whichever sentence came last holds.
                if (strdata[6].Length > 0)
                    nbsatused = Convert.ToInt32(strdata[6]);

                if (strdata[7].Length > 0)
                    hdop = Misc.ToDecimal(strdata[7]);

                if (strdata[8].Length > 0)
                    pos.Altitude = Misc.ToDecimal(strdata[8]);

                if (strdata[10].Length > 0)
                    pos.GeoidSeparation = Misc.ToDecimal(strdata[10]);
            }
            catch (Exception ex)
            {
                OnError(ex, "Error in process_gpgga", gpsdata);
            }
        }

        /// <summary>
        /// GLL fields are latitude, N/S, longitude, E/W and time, then status at [5].
        /// </summary>
        private void process_gpgll(string[] strdata, string gpsdata)
        {
            try
            {
                if (strdata[0].Length > 0)
                    pos.Latitude_Fractional = Misc.ToDecimal(strdata[0]);

                if (strdata[1].Length > 0)
                {
                    if (strdata[1][0] == 'N')
                        pos.DirectionLatitude = CardinalDirection.North;
                    else
                        pos.DirectionLatitude = CardinalDirection.South;
                }

                if (strdata[2].Length > 0)
                    pos.Longitude_Fractional = Misc.ToDecimal(strdata[2]);

                if (strdata[3].Length > 0)
                {
                    if (strdata[3][0] == 'W')
                        pos.DirectionLongitude = CardinalDirection.West;
                    else
                        pos.DirectionLongitude = CardinalDirection.East;
                }

                if (strdata[4].Length > 0)
                    settime(strdata[4]);

                // Only the exact text "A" is Active; an empty or other status is Warning. A
                // sentence without this field throws here, after the position has been updated.
                gpsstatus = ((strdata[5] == "A") ? StatusType.Active : StatusType.Warning);
            }
            catch (Exception ex)
            {
                OnError(ex, "Error in process_gpgll", gpsdata);
            }
        }

        /// <summary>
        /// RMC fields are time, status, latitude, N/S, longitude, E/W, speed in knots, track, date
        /// and magnetic variation, with its direction at [10].
        /// </summary>
        private void process_gprmc(string[] strdata, string gpsdata)
        {
            try
            {
                if (strdata[0].Length > 0)
                    settime(strdata[0]);

                gpsstatus = ((strdata[1] == "A") ? StatusType.Active : StatusType.Warning);

                if (strdata[2].Length > 0)
                    pos.Latitude_Fractional = Misc.ToDecimal(strdata[2]);


                if (strdata[3].Length > 0)
                {
                    if (strdata[3][0] == 'N')
                        pos.DirectionLatitude = CardinalDirection.North;
                    else
                        pos.DirectionLatitude = CardinalDirection.South;
                }

                if (strdata[4].Length > 0)
                    pos.Longitude_Fractional = Misc.ToDecimal(strdata[4]);

                if (strdata[5].Length > 0)
                {
                    if (strdata[5][0] == 'W')
                        pos.DirectionLongitude = CardinalDirection.West;
                    else
                        pos.DirectionLongitude = CardinalDirection.East;
                }

                if (strdata[6].Length > 0)
                {
                    mov.SpeedKnots = Misc.ToDecimal(strdata[6]);
                    // NbSpeedValues counts speed readings from both RMC and VTG. Both sentences
                    // write SpeedKnots and Track, so the later one wins.
                    mov.NbSpeedValues++;
                };

                if (strdata[7].Length > 0)
                    mov.Track = Misc.ToDecimal(strdata[7]);


                // The date also needs this sentence's time; an empty time field makes setdate
                // report an error and leave SatDate unchanged.
                if (strdata[8].Length > 0)
                    setdate(strdata[8], strdata[0]);


                if (strdata[9].Length > 0)
                    mov.MagneticVariation = Misc.ToDecimal(strdata[9]);


                if (strdata[10].Length > 0)
                {
                    if (strdata[10][0] == 'W')
                        mov.DirectionMagnetic = CardinalDirection.West;
                    else
                        mov.DirectionMagnetic = CardinalDirection.East;
                }
            }
            catch (Exception ex)
            {
                OnError(ex, "Error in process_gprmc", gpsdata);
            }            
        }

        /// <summary>
        /// VTG fields used are true track at [0] and speed in knots at [4]; the magnetic track and
        /// km/h fields are not read.
        /// </summary>
        private void process_gpvtg(string[] strdata, string gpsdata)
        {
            try
            {
                // The literal text "nan" is skipped rather than passed to ToDecimal.
                if (strdata[0].Length > 0 && strdata[0] != "nan")
                    mov.Track = Misc.ToDecimal(strdata[0]);

                if (strdata[4].Length > 0)
                {
                    mov.SpeedKnots = Misc.ToDecimal(strdata[4]);
                    mov.NbSpeedValues++;
                }
            }
            catch (Exception ex)
            {
                OnError(ex, "Error in process_gpvtg", gpsdata);
            }
        }

        /// <summary>
        /// Sets pos.SatTime from the sentence's hhmmss[.ss], with the date taken from the device's
        /// local clock; only setdate gives a date from the receiver. The fraction is read from
        /// position 7, which assumes the '.' sits at position 6.
        /// </summary>
        private void settime(string strtime)
        {
            /* strtime is in the format of hhmmss.ss */
            try
            {
                int day = System.DateTime.Now.Day;
                int month = System.DateTime.Now.Month;
                int year = System.DateTime.Now.Year;

                int hours = Convert.ToInt32(strtime.Substring(0, 2));
                int mins = Convert.ToInt32(strtime.Substring(2, 2));
                int secs = Convert.ToInt32(strtime.Substring(4, 2));
                int ms = 0;
                // Digits after the decimal point are the fraction of a second, so "123519.25" and
                // "123519.250" give 250 ms.
                if (strtime.Length > 7)
                    ms = Convert.ToInt32(strtime.Substring(7).PadRight(3, '0').Substring(0, 3));
                pos.SatTime = new DateTime(year, month, day, hours, mins, secs, ms);
            }
            catch (Exception ex)
            {
                OnError(ex, "Error in settime", strtime);
            }
        }

        /// <summary>
        /// Builds pos.SatDate from ddmmyy and the same time text as settime, adding 2000 to the
        /// two-digit year. Any bad field, or a time shorter than six characters, is reported
        /// through Error and SatDate keeps its old value.
        /// </summary>
        private void setdate(string strdate, string strtime)
        {
            /* strdate is in the format of ddmmyy 
             * strtime is in the format of hhmmss.ss
             * */
            try
            {
                int day = Convert.ToInt32(strdate.Substring(0, 2));
                int month = Convert.ToInt32(strdate.Substring(2, 2));
                int year = Convert.ToInt32(strdate.Substring(4, 2)) + 2000;
                int hours = Convert.ToInt32(strtime.Substring(0, 2));
                int mins = Convert.ToInt32(strtime.Substring(2, 2));
                int secs = Convert.ToInt32(strtime.Substring(4, 2));
                int ms = 0;
                if (strtime.Length > 7)
                    ms = Convert.ToInt32(strtime.Substring(7).PadRight(3, '0').Substring(0, 3));

                pos.SatDate = new DateTime(year, month, day, hours, mins, secs, ms);
            }
            catch (Exception ex)
            {
                OnError(ex, "Error in setdate", strdate + " / " + strtime);
            }
        }

        /* gps satellites */
        private Satellite[] satellites = null;

        /// <summary>
        /// Satellites in view, set by GSV.
        /// </summary>
        private int nbsatinview;
        /// <summary>
        /// Satellites used in the fix, set by GSA's count or by GGA's field; no property exposes
        /// it.
        /// </summary>
        private int nbsatused;

        private Fix_Mode fixmode;
        private Fix_Indicator fixindicator;
        private Fix_Type fixtype;
        private Fix_TypeMode fixtypemode;

        /* gps postion */
        private Position pos = null;

        /* gps movement */
        private Movement mov = null;

        /// <summary>
        /// DOP values start at 50 and are set back to 50 at each run.
        /// </summary>
        private decimal pdop = 50;
        private decimal hdop = 50;
        private decimal vdop = 50;
        /// <summary>
        /// Default limit returned by HdopMaxError until it is set.
        /// </summary>
        private decimal hdopmaxerror = 6;
        
        private StatusType gpsstatus = StatusType.Warning;
    }
}
