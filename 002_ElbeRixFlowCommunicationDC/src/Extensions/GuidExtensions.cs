/*
 * Builds a file name for a flow server object version: the ToShortGuid form of its Guid followed
 * by ".fso".
 */
namespace ElbeRix.Flow.Communication.DC.Extensions
{
    using System;

    using ElbeRix.Framework.Util;

    public static class GuidExtensions
    {
        public static string FlowServerObjectVersionFileName(this Guid flowServerObjectVersionId)
        {
            return flowServerObjectVersionId.ToShortGuid() + ".fso";
        }
    }
}
