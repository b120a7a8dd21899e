/*
 * Carries the new media state, no media or present, together with that media's information, for
 * MediaStateChanged.
 */
using System;
using Quarevia.SDK.CardReader.Manager.MediaData;

namespace Quarevia.SDK.CardReader.Manager.EventArgs
{
    public class ManagerMediaStateChangedEventArgs : System.EventArgs
    {
        public ManagerMediaState MediaState { get; set; }
        public ManagerMediaInformation MediaInformation { get; set; }
    }
}
