/*
 * Holds one shared set of reader settings: a single instance is made when the type is first used,
 * starting with every flag false and the reseller number zero, and all callers read and change it
 * through Instance.
 */
namespace Devices
{
    sealed class ReaderOptions
    {
        bool logMessages;
        bool logReadings;
        bool logMemory;
        bool logSyncRead;
        bool allowRestricted;
        /// <summary>
        /// The setter stores any byte, 0 to 255, without checks.
        /// </summary>
        byte resellerID;
        bool superUser;
        /// <summary>
        /// Private, so the static field is the only instance.
        /// </summary>
        ReaderOptions()
        {
            LogMessages = false;
            LogReadings = false;
            LogMemory = false;
            LogSyncRead = false;
            AllowRestricted = false;
            ResellerID = 0;
            SuperUser = false;
        }
        static ReaderOptions instance = new ReaderOptions();
        internal bool LogMessages
        {
            get { return logMessages; }
            set { logMessages = value; }
        }
        internal bool LogReadings
        {
            get { return logReadings; }
            set { logReadings = value; }
        }
        internal bool LogMemory
        {
            get { return logMemory; }
            set { logMemory = value; }
        }
        internal bool LogSyncRead
        {
            get { return logSyncRead; }
            set { logSyncRead = value; }
        }
        internal bool AllowRestricted
        {
            get { return allowRestricted; }
            set { allowRestricted = value; }
        }
        internal byte ResellerID
        {
            get { return resellerID; }
            set { resellerID = value; }
        }
        internal bool SuperUser
        {
            get { return superUser; }
            set { superUser = value; }
        }
        /// <summary>
        /// Returns the same object on every call, so one caller's change is seen by all others.
        /// </summary>
        internal static ReaderOptions Instance { get { return instance; } }
    }
}
