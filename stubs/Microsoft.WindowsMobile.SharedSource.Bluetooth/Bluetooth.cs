// Stand-in for Microsoft.WindowsMobile.SharedSource.Bluetooth, the Windows Mobile Bluetooth
// radio, with the members G-Watch calls. This machine has no radio: the paired devices are read
// from the text file that the environment variable GWATCH_BT_DEVICES names, one device a line as
// "name;00-11-22-33-44-55;host:port", and Connect opens a TCP connection to that host:port,
// where a local NMEA feed stands in for the receiver's serial port service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace Microsoft.WindowsMobile.SharedSource.Bluetooth
{
    public enum BluetoothRadioMode
    {
        Off,
        On
    }

    public class BluetoothRadio : IDisposable
    {
        // The radio is one per device, so every instance shares its mode.
        private static BluetoothRadioMode mode = BluetoothRadioMode.Off;

        public BluetoothRadioMode BluetoothRadioMode
        {
            get { return mode; }
            set { mode = value; }
        }

        public BluetoothDevice[] PairedDevices
        {
            get
            {
                List<BluetoothDevice> devices = new List<BluetoothDevice>();
                string file = Environment.GetEnvironmentVariable("GWATCH_BT_DEVICES");
                if (file == null || !File.Exists(file))
                    return devices.ToArray();
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] parts = line.Split(';');
                    if (parts.Length < 3)
                        continue;
                    string[] hex = parts[1].Trim().Split('-');
                    byte[] address = new byte[hex.Length];
                    for (int i = 0; i < hex.Length; i++)
                        address[i] = Convert.ToByte(hex[i], 16);
                    BluetoothDevice device = new BluetoothDevice(parts[0].Trim(), address);
                    device.endpoint = parts[2].Trim();
                    devices.Add(device);
                }
                return devices.ToArray();
            }
        }

        public void Dispose()
        {
        }
    }

    public class BluetoothDevice
    {
        private string name;
        private byte[] address;
        // host:port of the feed that stands in for this device's serial port service
        internal string endpoint = "";

        public BluetoothDevice(string name, byte[] address)
        {
            this.name = name;
            this.address = address;
        }

        public string Name
        {
            get { return name; }
        }

        public byte[] Address
        {
            get { return address; }
        }

        /// <summary>
        /// Opens the service's stream, or returns null when the device does not answer.
        /// </summary>
        public NetworkStream Connect(Guid service)
        {
            int colon = endpoint.LastIndexOf(':');
            if (colon < 0)
                return null;
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                socket.Connect(endpoint.Substring(0, colon), Convert.ToInt32(endpoint.Substring(colon + 1)));
                return new NetworkStream(socket, true);
            }
            catch (SocketException)
            {
                socket.Close();
                return null;
            }
        }
    }

    public class StandardServices
    {
        // The Bluetooth Serial Port Profile's service class UUID.
        public static readonly Guid SerialPortServiceGuid = new Guid("00001101-0000-1000-8000-00805F9B34FB");
    }
}
