/*
 * Bindable model of an application package's basic properties, including metadata, a background
 * color index and an image string. Properties can also be read and written by name through the
 * indexer, and the two visual values raise their own change events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ElbeRix.Framework;
using ElbeRix.Framework.Attributes;
using ElbeRix.Flow.Communication.DC.Administration;

namespace ElbeRix.Flow.Communication.DC.ApplicationPackageConfiguration
{
    public class SharedApplicationPackageBasic : BindableModel
    {
        public event System.Action<Object> BackroundColorIndexChanged;
        public event System.Action<Object> ImageStringChanged;

        public SharedApplicationPackageBasic() {
            // Copies Name and FolderIdentifier before either is set, so the metadata starts with a
            // null name and an empty folder id and later changes are not carried over; the
            // initializer replaces the dictionary the metadata constructor made.
            MetaData = new SharedApplicationPackageMetaData()
            {
                Name = Name,
                FolderIdentifier = FolderIdentifier,
                ApplicationMetaData = new Dictionary<string, string>()
            };
        }

        [Category("Basic Properties")]
        [FriendlyName("Application package ID")]
        public Guid Identifier { get; set; }

        [Category("Basic Properties")]
        [FriendlyName("Name")]
        public string Name { get; set; }

        public Guid FolderIdentifier { get; set; }

        public SharedApplicationPackageMetaData MetaData { get; set; }

        private string imageString = null;
        private int backgroundColorIndex = -1;

        public object this[string propertyName]
        {
            // Resolves the property by name with GetPropertyInfo and reads or writes it through
            // reflection.
            get { return this.GetPropertyInfo(propertyName).GetValue(this, null); }
            set { this.GetPropertyInfo(propertyName).SetValue(this, value, null); }
        }

        public int BackgroundColorIndex
        {
            get
            {
                return this.backgroundColorIndex;
            }
            set
            {
                // Raises the event on every set, even when the value is unchanged, and raises no
                // PropertyChanged.
                this.backgroundColorIndex = value;
               
                if(BackroundColorIndexChanged != null )
                {
                    this.BackroundColorIndexChanged(this);
                }
            }
        }

        public string ImageString
        {
            get
            {
                return this.imageString;
            }
            set
            {
                // Only a different value is stored; PropertyChanged fires before
                // ImageStringChanged.
                if (this.imageString != value)
                {
                    this.imageString = value;
                    this.InvokePropertyChanged(new PropertyChangedEventArgs("ImageString"));
                    
                    if(ImageStringChanged != null)
                    {
                        this.ImageStringChanged(this);
                    }
                }
            }
        }
    }
}
