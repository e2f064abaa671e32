/*
 * Reports where the flow home and the server are, the server time and the flow server version. The
 * constructor sets Version to 2. GetFromPreviousVersion builds an instance from a BcJObject by
 * reading it with the archived SharedFlowHomeInfoVer1 type.
 */
using ElbeRix.Flow.Communication.DC.Archive;
using ElbeRix.Framework;
using ElbeRix.Framework.Json.BackwordCompatibility;
using ElbeRix.Framework.Util;
using System;

namespace ElbeRix.Flow.Communication.DC.Environment
{
#pragma warning disable CS0618 // Type or member is obsolete
    public class SharedFlowHomeInfo : BcObject
#pragma warning restore CS0618 // Type or member is obsolete
    {
        public SharedFlowHomeInfo()
        {
            Version = 2;
        }
        public String FlowHomeAddress { get; set; }
        public String ServerAddress { get; set; }
        public DateTime ServerTime { get; set; }
        public NcAssemblyVersion FlowServerVersion { get; set; }

#pragma warning disable CS0618 // Type or member is obsolete
        /// <summary>
        /// Copies FlowHomeAddress, ServerTime and ServerAddress from the archived reading.
        /// FlowServerVersion does not come from the JSON; it is set to
        /// AssemblyUtil.FrameworkAssemblyVersion. The new object gets Version 2 from the
        /// constructor.
        /// </summary>
        public override IBcSerializable GetFromPreviousVersion(BcJObject jObject)
#pragma warning restore CS0618 // Type or member is obsolete
        {
            var archived = Archive.SharedFlowHomeInfo.SharedFlowHomeInfoVer1.GetFromPreviousVersion(jObject);
            return new SharedFlowHomeInfo()
            {
                FlowHomeAddress = archived.FlowHomeAddress,
                ServerTime = archived.ServerTime,
                ServerAddress = archived.ServerAddress,
                FlowServerVersion = AssemblyUtil.FrameworkAssemblyVersion
            };
        }
    }
}
