/*
 * Enumerations for the reader's run state, fix details and units, and two event-argument classes
 * that carry either a new state or a received sentence with a counter. Both classes take their
 * values in the constructor and expose them only through getters.
 */
using System;

namespace GWatch.IO.Serial.GPS
{
    public enum States
    {
        Stopped,
        Opening,
        Running,
        Stopping
    }

    /// <summary>
    /// The receiver's status: Active for a valid fix, Warning otherwise.
    /// </summary>
    public enum StatusType
    {
        Active,
        Warning
    }

    public enum Units
    {
        Knots,
        Kilometers,
        Miles
    }

    public enum CardinalDirection
    {
        North,
        South,
        East,
        West
    }

    public enum Fix_Mode
    {
        Auto,
        Manual
    }

    /// <summary>
    /// NotSet is the first member and so the value 0, which is what an uninitialized field of this
    /// type holds; the same holds for Fix_Type and Fix_TypeMode.
    /// </summary>
    public enum Fix_Indicator
    {
        NotSet,
        Mode2D,
        Mode3D
    }

    public enum Fix_Type
    {
        NotSet,
        NoAltitude,
        WithAltitude
    }

    public enum Fix_TypeMode
    {
        NotSet,
        SPS,
        DSPS,
        PPS,
        RTK
    }

    /// <summary>
    /// States of a port search; the GPS class declares its event type but raises none.
    /// </summary>
    public enum AutoDiscoverStates
    {
    }

    public class GpsCommStateEventArgs : EventArgs
    {
        private States state;

        public GpsCommStateEventArgs(States state)
        {
            this.state = state;
        }

        public States State
        {
            get { return state; }
        }
    }

    public class GpsSentenceEventArgs : EventArgs
    {
        private string sentence;
        private int counter;

        /// <summary>
        /// Neither value is checked, so the sentence may be null.
        /// </summary>
        public GpsSentenceEventArgs(string sentence, int counter)
        {
            this.sentence = sentence;
            this.counter = counter;
        }

        public string Sentence
        {
            get { return sentence; }
        }

        public int Counter
        {
            get { return counter; }
        }
    }
}
