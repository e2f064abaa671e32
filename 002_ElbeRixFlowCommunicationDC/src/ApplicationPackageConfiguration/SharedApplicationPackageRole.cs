/*
 * A role tied to one application package by its id.
 */
using System;
using ElbeRix.Flow.Communication.DC.Administration;

namespace ElbeRix.Flow.Communication.DC.ApplicationPackageConfiguration
{
    public class SharedApplicationPackageRole : SharedRole
    {
        public Guid ApplicationPackageID { get; set; }
    }
}
