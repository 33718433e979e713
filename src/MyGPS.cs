using System;
using System.IO;
using System.IO.Ports;
using Microsoft.Win32;
using GWatch.IO.Serial;

namespace GWatch
{
    /// <summary>
    /// The GPS of the options. Start opens the NMEA source of the access method in
    /// Variables.GPSDriver and hands it to the parser of GPSBluetooth.GPS: 0 the shared port of
    /// the GPS Intermediate Driver, 1 a serial port, 2 the port read as a file, 3 the paired
    /// Bluetooth device BTName with the address BTAddress.
    /// </summary>
    public class MyGPS : GWatch.GPSBluetooth.GPS
    {
        public BaudRates BaudRate = BaudRates.CBR_4800;
        public int BaudRateInt = 4800;
        public string ComPort = "COM1:";
        public string BTAddress = "";
        public string BTName = "";

        private SerialPort serial = null;

        public new void Start()
        {
            try
            {
                switch (Variables.GPSDriver)
                {
                    case 0:
                        // The driver names its multiplexed port, such as "COM4:", in the registry.
                        RegistryKey key = Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\GPS Intermediate Driver\Multiplexer");
                        gpsStream = new FileStream(Convert.ToString(key.GetValue("DriverInterface")), FileMode.Open, FileAccess.Read);
                        key.Close();
                        break;
                    case 1:
                        // SerialPort takes the port name without the Windows CE colon.
                        serial = new SerialPort(ComPort.TrimEnd(':'), BaudRateInt);
                        serial.Open();
                        gpsStream = serial.BaseStream;
                        break;
                    case 2:
                        gpsStream = new FileStream(ComPort, FileMode.Open, FileAccess.Read);
                        break;
                    default:
                        // the run connects a new stream to the device
                        gpsStream = null;
                        DeviceName = BTName;
                        DeviceAddress = BTAddress;
                        break;
                }
            }
            catch (Exception ex)
            {
                OnError(ex, "Could not open the GPS port: " + ex.Message, "");
                return;
            }
            base.Start();
        }

        public void Dispose()
        {
            Stop();
            if (serial != null)
            {
                serial.Close();
            }
        }
    }
}
