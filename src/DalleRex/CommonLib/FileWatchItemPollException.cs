using System;
using System.Timers;

namespace DalleRex.CommonLib
{
        /// <summary>
        /// Exception raised on poll errors
        /// </summary>
        public class FileWatchItemPollException : ApplicationException
        {
                /// <summary>
                /// ctor
                /// </summary>
                /// <param name="astrMessage">Message</param>
                public FileWatchItemPollException(string astrMessage)
                        : base(astrMessage)
                {
                }
                /// <summary>
                /// ctor
                /// </summary>
                /// <param name="astrMessage">Message</param>
                /// <param name="ainnerException">inner exception</param>
                public FileWatchItemPollException(string astrMessage, Exception ainnerException)
                        : base(astrMessage, ainnerException)
                {
                }
        }
}
