/*
 * Serializable, COM-visible containers for summary statistics over a range of sensor samples and
 * for figures per alarm. Every Statistics constructor starts from the same empty state: indices at
 * −1, Lowest at double.MaxValue and Highest at double.MinValue so any first sample replaces both,
 * all totals zero and all timestamps DateTime.MinValue. Only the four-argument constructor fills
 * AlarmStatistics, with one AlarmStats per alarm; the other two leave it null, so readers must
 * check for null. The internal fields hold working values such as limits, interval and flags for
 * the previous sample, and they keep their default values after construction.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DraveFen.SDK.DraveFenIO
{
    [Serializable]
    [ComVisible(true)]
    public class Statistics
    {
        public int StartIndex;
        public int EndIndex;
        public int ElapsedTime;
        public int LowConsecutiveCount;
        public int LowNonConsecutiveCount;
        public int HighConsecutiveCount;
        public int HighNonConsecutiveCount;
        public double Lowest;
        public double Highest;
        public double Average;
        public double MKT;
        public double DegreeMinutesAbove;
        public double DegreeMinutesBelow;
        public double StandDevSampleBased;
        public double StandDevPopulationBased;
        public int BelowAlert;
        public int AboveAlert;
        public int WithinSpecs;
        public int PausedTimeSpan;
        public int NotValidatedTimeSpan;
        public int InvalidTimeSpan;
        public int LowAlarmEventsCount;
        public int HighAlarmEventsCount;
        public DateTime LowestDateTime;
        public DateTime HighestDateTime;
        public DateTime LowAlarmTriggered;
        public DateTime HighAlarmTriggered;
        public SENSOR_SCALE UserScale;
        public STATISTICS_TYPE Type;

        public bool OutOfRange;

        public List<AlarmStats> AlarmStatistics;

        internal bool PrevBelow;
        internal bool PrevAbove;
        internal int NumSamples;

        internal double RangeMin;
        internal double RangeMax;
        internal double AlertMin;
        internal double AlertMax;
        internal int LowConsecutive;
        internal int LowNonConsecutive;
        internal int HighConsecutive;
        internal int HighNonConsecutive;
        internal uint Interval;
        internal SENSOR_SCALE Scale;

        /// <summary>
        /// Also leaves UserScale and Type at their enum default values.
        /// </summary>
        public Statistics()
        {
            StartIndex = EndIndex = -1;
            Lowest = double.MaxValue;
            Highest = double.MinValue;
            Average = MKT = DegreeMinutesAbove = DegreeMinutesBelow = StandDevSampleBased = StandDevPopulationBased = 0;
            WithinSpecs = BelowAlert = AboveAlert = PausedTimeSpan = NotValidatedTimeSpan = ElapsedTime = InvalidTimeSpan = 0;
            LowConsecutiveCount = LowNonConsecutiveCount = HighConsecutiveCount = HighNonConsecutiveCount = 0;
            LowAlarmEventsCount = HighAlarmEventsCount = 0;
            NumSamples = 0;
            // Until these times are set, they read as DateTime.MinValue.
            LowestDateTime = HighestDateTime = LowAlarmTriggered = HighAlarmTriggered = DateTime.MinValue;
            AlarmStatistics = null;
        }

        public Statistics(SENSOR_SCALE Scale, STATISTICS_TYPE StatsType)
        {
            StartIndex = EndIndex = -1;
            Lowest = double.MaxValue;
            Highest = double.MinValue;
            Average = MKT = DegreeMinutesAbove = DegreeMinutesBelow = StandDevSampleBased = StandDevPopulationBased = 0;
            WithinSpecs = BelowAlert = AboveAlert = PausedTimeSpan = NotValidatedTimeSpan = ElapsedTime = InvalidTimeSpan = 0;
            LowConsecutiveCount = LowNonConsecutiveCount = HighConsecutiveCount = HighNonConsecutiveCount = 0;
            LowAlarmEventsCount = HighAlarmEventsCount = 0;
            NumSamples = 0;
            LowestDateTime = HighestDateTime = LowAlarmTriggered = HighAlarmTriggered = DateTime.MinValue;
            UserScale = Scale;
            Type = StatsType;
            AlarmStatistics = null;
        }

        /// <summary>
        /// AlertControl must hold at least AlarmCount entries: a shorter array throws
        /// IndexOutOfRangeException, and a negative AlarmCount makes the List constructor throw
        /// ArgumentOutOfRangeException. An entry is a high alarm only when its flags include
        /// UPPER_ALARM; for example, two entries where only the second has that flag give HighAlarm
        /// false, then true.
        /// </summary>
        public Statistics(SENSOR_SCALE Scale, STATISTICS_TYPE StatsType, int AlarmCount, ALERT_CONTROL[] AlertControl)
        {
            StartIndex = EndIndex = -1;
            Lowest = double.MaxValue;
            Highest = double.MinValue;
            Average = MKT = DegreeMinutesAbove = DegreeMinutesBelow = StandDevSampleBased = StandDevPopulationBased = 0;
            WithinSpecs = BelowAlert = AboveAlert = PausedTimeSpan = NotValidatedTimeSpan = ElapsedTime = InvalidTimeSpan = 0;
            LowConsecutiveCount = LowNonConsecutiveCount = HighConsecutiveCount = HighNonConsecutiveCount = 0;
            LowAlarmEventsCount = HighAlarmEventsCount = 0;
            NumSamples = 0;
            LowestDateTime = HighestDateTime = LowAlarmTriggered = HighAlarmTriggered = DateTime.MinValue;
            UserScale = Scale;
            Type = StatsType;

            AlarmStatistics = new List<AlarmStats>(AlarmCount);
            for (int x = 0; x < AlarmCount; x++)
            {
                AlarmStats aVar = new AlarmStats();
                aVar.HighAlarm = AlertControl[x].HasFlag(ALERT_CONTROL.UPPER_ALARM);
                AlarmStatistics.Add(aVar);
            }
        }
    }

    [Serializable]
    [ComVisible(true)]
    public class AlarmStats
    {
        public bool HighAlarm;
        public int TimeInAlert;
        public int Occurances;
        public double DegreeMinutesAlert;
        public DateTime AlarmTriggered;
        internal bool PreviousIsAlarm;
        internal int ConsecutiveCount;
        internal int NonConsecutiveCount;

        /// <summary>
        /// Each alarm starts with no occurrences, zero time and degree-minutes in alert, and
        /// HighAlarm false until the Statistics constructor sets it from the alert flags.
        /// </summary>
        public AlarmStats()
        {
            HighAlarm = false;
            DegreeMinutesAlert = 0;
            TimeInAlert = 0;
            Occurances = 0;
            AlarmTriggered = DateTime.MinValue;
            PreviousIsAlarm = false;
            ConsecutiveCount = 0;
            NonConsecutiveCount = 0;
        }
    }
}
