/*
 * Holds a flow home address, server address and server time as plain data, and rebuilds an
 * instance from an archived JSON object.
 */
using ElbeRix.Flow.Communication.DC.Archive.SharedServerInfo;
using ElbeRix.Framework.Json.BackwordCompatibility;
using System;

namespace ElbeRix.Flow.Communication.DC.Archive.SharedFlowHomeInfo
{
    public class SharedFlowHomeInfoVer1
    {

        public string FlowHomeAddress { get; set; }
        public string ServerAddress { get; set; }
        public DateTime ServerTime { get; set; }

        /// <summary>
        /// No field mapping happens here; the object is passed to DeserializeArchive and its result
        /// returned unchanged.
        /// </summary>
        public static SharedFlowHomeInfoVer1 GetFromPreviousVersion(BcJObject jObject)
        {
            return BcSerializer.DeserializeArchive<SharedFlowHomeInfoVer1>(jObject);

        }
    }
}
