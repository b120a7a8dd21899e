/*
 * Carries the media information returned to a GetMediaInformation callback, in the Manager's own
 * type.
 */
using System;
using Quarevia.SDK.CardReader.Manager.MediaData;

namespace Quarevia.SDK.CardReader.Manager.EventArgs
{
    public class ManagerMediaInformationEventArgs : System.EventArgs
    {
        public ManagerMediaInformation MediaInformation { get; set; }
    }
}
