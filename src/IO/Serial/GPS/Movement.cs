namespace GWatch.IO.Serial.GPS
{
    /// <summary>
    /// The last speed and track, and the average speed over the NbSpeedValues readings so far.
    /// </summary>
    public class Movement
    {
        private decimal speedknots = 0;
        private decimal sumknots = 0;

        public int NbSpeedValues = 0;
        public decimal Track = 0;
        public decimal MagneticVariation = 0;
        public CardinalDirection DirectionMagnetic = CardinalDirection.East;

        /// <summary>
        /// Each reading set here is added to the sum that the averages divide by NbSpeedValues.
        /// </summary>
        public decimal SpeedKnots
        {
            get { return speedknots; }
            set
            {
                speedknots = value;
                sumknots += value;
            }
        }

        public decimal SpeedKph
        {
            get { return Misc.NmToMeters(speedknots) / 1000; }
        }

        public decimal SpeedKnotsAverage
        {
            get { return NbSpeedValues == 0 ? 0 : sumknots / NbSpeedValues; }
        }

        public decimal SpeedKphAverage
        {
            get { return Misc.NmToMeters(SpeedKnotsAverage) / 1000; }
        }

        public decimal SpeedMphAverage
        {
            get { return Misc.NmToMiles(SpeedKnotsAverage); }
        }
    }
}
