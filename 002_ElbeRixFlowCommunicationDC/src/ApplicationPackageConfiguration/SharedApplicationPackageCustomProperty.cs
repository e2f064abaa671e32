/*
 * Groups the custom properties of one application package under its id and name; the list starts
 * null.
 */
using ElbeRix.Flow.Communication.DC.Administration;
using System;
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC.ApplicationPackageConfiguration
{
    public class SharedApplicationPackageCustomProperty
    {
        public Guid ApplicationPackageId { get; set; }

        public string ApplicationPackageName { get; set; }

        public List<SharedCustomProperty> CustomProperties { get; set; }
    }
}
