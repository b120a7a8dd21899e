using System;

namespace Quarevia.SDK.Commons.DeviceCommand
{
    /// <summary>
    /// Event Args
    /// </summary>
    public class CommandEventArgs:System.EventArgs      
    {        
        /// <summary>
        /// Parameters of request
        /// </summary>
        public object[] Parameter { get; set; }
    }
}
