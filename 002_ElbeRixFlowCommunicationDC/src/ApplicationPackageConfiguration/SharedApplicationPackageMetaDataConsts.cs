/*
 * Describes the editable package metadata fields through attributes: a category, a display label,
 * and multiline or read-only marks. Property names match the keys SharedApplicationPackageMetaData
 * adds to its dictionary.
 */
using System;
using System.ComponentModel;
using ElbeRix.Framework.Attributes;
using ElbeRix.Framework;

namespace ElbeRix.Flow.Communication.DC.ApplicationPackageConfiguration
{
    public class SharedApplicationPackageMetaDataConsts
    {
        /// <summary>
        /// The only instance property; every other one is static and so shared by the whole
        /// process.
        /// </summary>
        [Category("Basic Properties")]
        [FriendlyName("Created By User")]
        public string CreatedByUser { get; set; }

        [Category("Basic Properties")]
        [FriendlyName("Date Created")]
        public static string CreatedDate { get; set; }

        /// <summary>
        /// The only field marked multiline.
        /// </summary>
        [Category("Basic Properties")]
        [FriendlyName("Package Short Description")]
        [Multiline(true)]
        public static string Description { get; set; }

        [Category("Basic Properties")]
        [FriendlyName("Package Owner")]
        public static string PackageOwner { get; set; }

        [Category("Basic Properties")]
        [FriendlyName("Copyright")]
        public static string Copyright { get; set; }

        /// <summary>
        /// Marked read-only, as is OriginalFlowVersion.
        /// </summary>
        [Category("Import Information")]
        [FriendlyName("Environment Origin")]
        [ReadOnlyAtrribute(true)]
        public static string EnvironmentOrigin { get; set; }

        [Category("Import Information")]
        [FriendlyName("Original Flow Version")]
        [ReadOnlyAtrribute(true)]
        public static string OriginalFlowVersion { get; set; }

        [Category("Process")]
        [FriendlyName("Business Segment")]
        public static string ProcessBusinessSegment { get; set; }

        [Category("Process")]
        [FriendlyName("Process")]
        public static string CustomerProcess { get; set; }

        /// <summary>
        /// These two carry no category or label attribute.
        /// </summary>
        public static string BackgroundColorIndex { get; set; }

        public static string ImageString { get; set; }
    }
}
