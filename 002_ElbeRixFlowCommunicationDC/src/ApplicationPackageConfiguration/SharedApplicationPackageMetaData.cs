/*
 * Holds a package's name, folder and a string dictionary of metadata values, which both
 * constructors create.
 */
using System;
using System.Collections.Generic;
using ElbeRix.Framework.Attributes;

namespace ElbeRix.Flow.Communication.DC.ApplicationPackageConfiguration
{
    public class SharedApplicationPackageMetaData
    {

        /// <summary>
        /// No initializer sets the dictionary, so the null check always passes here and an empty
        /// dictionary is made.
        /// </summary>
        public SharedApplicationPackageMetaData()
        {
            if (this.ApplicationMetaData == null)
            {
                this.ApplicationMetaData = new Dictionary<string, string>();
            }
        }
        public SharedApplicationPackageMetaData(string createdByUserLogin, DateTime createdDate, string environmentOrigin, string flowVersion, string imageString)
        {
            if (this.ApplicationMetaData == null)
            {
                this.ApplicationMetaData = new Dictionary<string, string>();
            }
            // Adds ten fixed keys, the same names as the properties of
            // SharedApplicationPackageMetaDataConsts except BackgroundColorIndex; the free-text
            // ones start empty and null arguments are stored as null.
            this.ApplicationMetaData.Add("Description", string.Empty);
            this.ApplicationMetaData.Add("CreatedByUser", createdByUserLogin);
            // Formatted with the current culture as two-digit day, abbreviated month name and
            // four-digit year.
            this.ApplicationMetaData.Add("CreatedDate", createdDate.ToString("dd MMM yyyy"));
            this.ApplicationMetaData.Add("PackageOwner", string.Empty);
            this.ApplicationMetaData.Add("Copyright", string.Empty);
            this.ApplicationMetaData.Add("EnvironmentOrigin", environmentOrigin);
            this.ApplicationMetaData.Add("OriginalFlowVersion", flowVersion);
            this.ApplicationMetaData.Add("ProcessBusinessSegment", string.Empty);
            this.ApplicationMetaData.Add("CustomerProcess", string.Empty);
            this.ApplicationMetaData.Add("ImageString", imageString);
        }

        public string Name { get; set; }

        public Guid FolderIdentifier { get; set; }

        public Dictionary<string, string> ApplicationMetaData { get; set; }

    }
}
