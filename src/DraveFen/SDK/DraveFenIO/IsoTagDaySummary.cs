using System;
using System.Collections.Generic;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DraveFen.SDK.DraveFenIO
{
    /// <summary>
    /// Summarises the alarm and trip data for a sensor for a day.
    /// </summary>
    [Serializable, ComVisible(true)]
    public class IsoTagDaySummary
    {
        #region Constructors

        /// <summary>
        /// Constructor for this class
        /// </summary>
        public IsoTagDaySummary()
        {
            // All counts, times and temperatures start at zero; a zero temperature here cannot be
            // told apart from a real reading of zero.
            NumberDayStats = 0;
            DAFlags1 = TIC_DA_FLAGS1.NONE;
            DAFlags2 = TIC_DA_FLAGS2.NONE;
            RunTime = 0;
            TripMinTemp = 0;
            TripMaxTemp = 0;
            LowerTriggerTime = 0;
            UpperTriggerTime = 0;
            // MinValue marks that no first logged day has been set yet.
            FirstDay = DateTime.MinValue;
            // Lists start empty rather than null, so callers can add to them without checking.
            DayStats = new List<TicDayStats>();
            // Capacity of 2 is only a starting size; the list is still empty and can grow beyond
            // two.
            AlarmSettings = new List<TicAlarmSettings>(2);
        } // constructor

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Returns the number of day summary records.
        /// </summary>
        public ushort NumberDayStats
        {
            // NumberDayStats is set separately and is not kept in step with DayStats.Count
            // automatically.
            get;
            set;
        } // NumberDayStats

        /// <summary>
        /// Returns the device alarm flags exported from the data assistant.
        /// </summary>
        public TIC_DA_FLAGS1 DAFlags1
        {
            get;
            set;
        } // DAFlags1

        /// <summary>
        /// Returns the sensor independent device alarm flags exported from the data assistant.
        /// </summary>
        public TIC_DA_FLAGS2 DAFlags2
        {
            get;
            set;
        } // DAFlags2

        /// <summary>
        /// Returns the run time in seconds
        /// </summary>
        public uint RunTime
        {
            // Run time in seconds; as a uint it holds up to 4294967295 seconds, about 136 years.
            get;
            set;
        }

        /// <summary>
        /// Returns the minimum temperature experienced during the run
        /// </summary>
        public double TripMinTemp
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the highest temperature experienced during the trip
        /// </summary>
        public double TripMaxTemp
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the number of seconds spent below the lower alarm
        /// </summary>
        public uint LowerTriggerTime
        {
            // Seconds below the lower alarm; it stays zero when no time was spent below it.
            get;
            set;
        }

        /// <summary>
        /// Returns the number of seconds spent above the upper alarm
        /// </summary>
        public uint UpperTriggerTime
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the date the data was first logged. This may be different from the 
        /// trip start date
        /// </summary>
        public DateTime FirstDay
        {
            get;
            set;
        } // FirstDay

        /// <summary>
        /// Returns a list of day stats.
        /// </summary>
        public List<TicDayStats> DayStats;

        // Returns a list of alarms set for this product
        public List<DraveFen.SDK.DraveFenIO.TicAlarmSettings> AlarmSettings;

        #endregion Public Properties
    } // class IsoTagDaySummary
} // namespace
