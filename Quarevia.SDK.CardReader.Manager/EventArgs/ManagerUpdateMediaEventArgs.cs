/*
 * Result of UpdateMedia: the media information together with the resulting data list and structure
 * list, as UpdateMediaEventArgsWrapper builds them.
 */
using System;
using Quarevia.SDK.CardReader.Manager.MediaData;

namespace Quarevia.SDK.CardReader.Manager.EventArgs
{
    public class ManagerUpdateMediaEventArgs : System.EventArgs
    {
        public ManagerMediaInformation MediaInformation { get; set; }
        public ManagerMediaDataList MediaDatas { get; set; }
        public ManagerMediaStructureList MediaStructures { get; set; }
    }
}
