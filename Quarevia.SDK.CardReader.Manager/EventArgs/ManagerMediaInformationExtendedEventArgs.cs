/*
 * Answer of an extended media information query: the request that was asked and the parameter list
 * returned.
 */
using System;
using Quarevia.SDK.CardReader.Manager.MediaInformation;
using Quarevia.SDK.CardReader.Manager.Utils;

namespace Quarevia.SDK.CardReader.Manager.EventArgs
{
    public class ManagerMediaInformationExtendedEventArgs : System.EventArgs
    {
        public ManagerMediaInformationRequest Request { get; set; }
        public ManagerParameterList Data { get; set; }
    }
}
