/*
 * Holds shared static state: a flag, a public uint and two maps from error codes to message text.
 */
using System.Security.Principal;
using Weighing.Models;

namespace Weighing
{
    public class NETClient
    {
        #region unit

        private static bool stateFlag;

        public static uint NET_DEVSTATE_COMPOSITE_CHN;

        #endregion 

        /// <summary>
        /// Like the map below, this starts null until something assigns it.
        /// </summary>
        private static System.Collections.Generic.Dictionary<EM_ErrorCode, string> primaryErrorMessages;

        private static System.Collections.Generic.Dictionary<EM_ErrorCode, string> secondaryErrorMessages;
    }
}
