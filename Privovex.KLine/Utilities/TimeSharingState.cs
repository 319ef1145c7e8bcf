using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Privovex.Models;
using Privovex.Models.GlobalDefines;
using Privovex.Models.Market;

namespace Privovex.KLine.Utilities
{
    /// <summary>
    /// 分时图状态信息
    /// </summary>
    [Serializable]
    [DataContract]
    public class TimeSharingState : SynchronizationStateBase
    {
        /// <summary>
        /// [NonSerialized] and not a DataMember, so no serializer saves it; deserialization skips
        /// the constructor, leaving Data null until it is recreated.
        /// </summary>
        [NonSerialized]
        public List<TimeSharingBaseInfo> Data;

        public TimeSharingState(string code)
            : base(code)
        {
            Data = new List<TimeSharingBaseInfo>();
            PrepareToShowDays = 1;
            DrawingType = DrawingType.TimeSharing;
        }

        public int PrepareToShowDays { get; set; }
    }
}
