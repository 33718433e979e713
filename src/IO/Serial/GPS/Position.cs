using System;

namespace GWatch.IO.Serial.GPS
{
    /// <summary>
    /// A position as NMEA sends it: latitude ddmm.mmmm and longitude dddmm.mmmm with their
    /// hemispheres, altitude in metres and the satellite time and date.
    /// </summary>
    public class Position
    {
        public decimal Latitude_Fractional = 0;
        public decimal Longitude_Fractional = 0;
        public CardinalDirection DirectionLatitude = CardinalDirection.North;
        public CardinalDirection DirectionLongitude = CardinalDirection.East;

        /// <summary>
        /// The stored point where the last leg of CalculateDistance ended.
        /// </summary>
        public decimal Latitude_Decimal_Mem = 0;
        public decimal Longitude_Decimal_Mem = 0;

        public decimal Altitude = 0;
        public decimal GeoidSeparation = 0;
        public DateTime SatTime;
        public DateTime SatDate;

        /// <summary>
        /// Signed decimal degrees, negative in the south: 4807.038 S gives -48.1173.
        /// </summary>
        public decimal Latitude_Decimal
        {
            get { return ToDegrees(Latitude_Fractional, DirectionLatitude == CardinalDirection.South); }
        }

        /// <summary>
        /// Signed decimal degrees, negative in the west.
        /// </summary>
        public decimal Longitude_Decimal
        {
            get { return ToDegrees(Longitude_Fractional, DirectionLongitude == CardinalDirection.West); }
        }

        private static decimal ToDegrees(decimal degreesminutes, bool negative)
        {
            decimal degrees = Math.Floor(degreesminutes / 100);
            decimal result = degrees + (degreesminutes - degrees * 100) / 60;
            return negative ? -result : result;
        }
    }
}
