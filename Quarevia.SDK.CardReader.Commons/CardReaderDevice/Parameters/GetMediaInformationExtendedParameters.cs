/*
 * Carries one extended media-information call. The request goes in Request, and a parameter list
 * can be held in Data. Success is reported through the MediaInformationExtendedEventHandler
 * callback, and failure through the exception callback and the Exception slot.
 */
using Quarevia.SDK.CardReader.Contracts.EventArgs;
using Quarevia.SDK.CardReader.Contracts.MediaInformation;
using Quarevia.SDK.CardReader.Contracts.Utils;
using System;

namespace Quarevia.SDK.CardReader.Commons.CardReaderDevice.Parameters
{
    internal class GetMediaInformationExtendedParameters
    {
        public Exception Exception { get; set; }

        public IParameterList Data { get; set; }

        public IMediaInformationRequest Request { get; set; }

        public MediaInformationExtendedEventHandler Callback { get; set; }

        public ExceptionEventHandler ExceptionCallback { get; set; }
    }
}
