/*
 * Describes one media update: the media information, its data list and its structure list. It also
 * holds an UpdateMediaEventHandler callback, an exception callback and an Exception slot. Unlike
 * the other parameter classes here, it is public.
 */
using Quarevia.SDK.CardReader.Contracts.EventArgs;
using Quarevia.SDK.CardReader.Contracts.MediaData;
using System;

namespace Quarevia.SDK.CardReader.Commons.CardReaderDevice.Parameters
{
    public class UpdateMediaParameters
    {
		public IMediaInformation MediaInformation { get; set; }

		public IMediaDataList MediasData { get; set; }

		public IMediaStructureList MediasStructure { get; set; }

        public Exception Exception { get; set; }

        public UpdateMediaEventHandler Callback { get; set; }

        public ExceptionEventHandler ExceptionCallback { get; set; }
    }
}
