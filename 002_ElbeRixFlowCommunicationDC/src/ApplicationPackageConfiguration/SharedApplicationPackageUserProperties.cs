/*
 * Groups one user's custom property values for one application package, by package id and name.
 */
using ElbeRix.Flow.Communication.DC.Administration;
using System;
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC.ApplicationPackageConfiguration
{
    public class SharedApplicationPackageUserProperties
    {
        public Guid ApplicationPackageId { get; set; }
        public string ApplicationPackageName { get; set; }
        public List<SharedCustomUserProperty> UserProperties { get; set; }
    }
}
