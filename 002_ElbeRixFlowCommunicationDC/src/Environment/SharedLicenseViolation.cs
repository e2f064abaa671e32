/*
 * Pairs a license violation message with an integer severity.
 */
using System;

namespace ElbeRix.Flow.Communication.DC.Environment
{
    public class SharedLicenseViolation
    {
        public int Severity { get; set; }
        public string Message { get; set; }
    }
}
