using System;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base
{
    /// <summary>
    /// General exception of the ESI parser.
    /// </summary>
    public class EsiParserException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the ESI parser exception.
        /// </summary>
        public EsiParserException()
            : base()
        {

        }

        /// <summary>
        /// Initializes a new instance of the ESI parser exception with the specified message.
        /// </summary>
        /// <param name="message">Message contains information for the cause of this exception.</param>
        public EsiParserException(string message)
            : base(message)
        {

        }

        /// <summary>
        /// Initializes a new instance of the ESI parser exception with the specified message and inner exception.
        /// </summary>
        /// <param name="message">Message contains information for the cause of this exception.</param>
        /// <param name="innerException">The inner exception for which this exception is thrown.</param>
        public EsiParserException(string message, Exception innerException)
            : base(message, innerException)
        {

        }
    }
}
