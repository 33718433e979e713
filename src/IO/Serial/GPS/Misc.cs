/*
 * Converts nautical miles to metres and statute miles, and metres to miles and feet, and turns
 * strings, doubles and decimals into decimal.
 */
using System.Globalization;

namespace GWatch.IO.Serial.GPS
{
    /// <summary>
    /// Unit conversions, and NMEA numbers read with '.' as the decimal mark in every culture.
    /// </summary>
    public class Misc
    {
        public static decimal ToDecimal(string value)
        {
            // Float style accepts a sign, a decimal point, an exponent and surrounding spaces;
            // empty or non-numeric text throws FormatException.
            return decimal.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public static decimal ToDecimal(decimal value)
        {
            return value;
        }

        public static decimal ToDecimal(double value)
        {
            return (decimal)value;
        }

        public static decimal NmToMeters(decimal nauticalmiles)
        {
            return nauticalmiles * 1852;
        }

        public static decimal NmToMiles(decimal nauticalmiles)
        {
            // A nautical mile is 1852 m and a statute mile 1609.344 m, so 10 gives 18520 /
            // 1609.344 ≈ 11.508.
            return nauticalmiles * 1852 / 1609.344m;
        }

        public static decimal MetersToMiles(decimal meters)
        {
            return meters / 1609.344m;
        }

        public static decimal MetersToFeet(decimal meters)
        {
            return meters / 0.3048m;
        }
    }
}
