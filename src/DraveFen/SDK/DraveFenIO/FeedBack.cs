namespace DraveFen.SDK.DraveFenIO
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A class used to control the transfer operation.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public class FeedBack
    {
        private FEEDBACK_FLAGS feedbackflags;
        private FEEDBACK_EVENT eventflags;
        private Int32 param;
        private uint progress;
        private uint remaining;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public FeedBack()
        {
            // A fresh object starts with flags OK and event USEREXIT.
            feedbackflags = FEEDBACK_FLAGS.OK;
            eventflags = FEEDBACK_EVENT.USEREXIT;
            param = 0;
            progress = 0;
            remaining = 0;
        }


        /// <summary>
        /// Flags to control device operation.
        /// </summary>
        public FEEDBACK_FLAGS FeedBackFlags
        {
            set { feedbackflags = value; }
            get { return feedbackflags; }
        }


        /// <summary>
        /// Operation being performed during call-back.
        /// </summary>
        public FEEDBACK_EVENT EventFlags
        {
            set { eventflags = value; }
            get { return eventflags; }
        }

        /// <summary>
        /// Return Result
        /// </summary>
        public Int32 Param
        {
            set { param = value; }
            get { return param; }
        }


        /// <summary>
        /// Number of bytes processed so far.
        /// </summary>
        public uint Progress
        {
            // Progress and Remaining are counts of bytes, per the summaries; their sum gives the
            // total for the transfer.
            set { progress = value; }
            get { return progress; }
        }


        /// <summary>
        /// Number of bytes left to process.
        /// </summary>
        public uint Remaining
        {
            set { remaining = value; }
            get { return remaining; }
        }


    }
}
