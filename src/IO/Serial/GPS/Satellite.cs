namespace GWatch.IO.Serial.GPS
{
    /// <summary>
    /// One satellite of GSV and GSA: its ID, place in the sky, signal and whether the fix uses it.
    /// </summary>
    public class Satellite
    {
        public int ID = 0;
        public int Elevation = 0;
        public int Azimuth = 0;
        public int SNR = 0;
        public bool Active = false;
        public int Channel = 0;
    }
}
