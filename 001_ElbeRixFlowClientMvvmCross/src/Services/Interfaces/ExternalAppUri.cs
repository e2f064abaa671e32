/*
 * Holds a link as a raw string together with the client platform that received it; both are set
 * once in the constructor and are read-only afterwards.
 */
namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    using System;

    /// <summary>
    /// Base wrapper object for Uri to differentiate from Host based on client type (ex. Android, iOS, etc)
    /// </summary>
    public class ExternalAppUri
    {
        /// <summary>
        /// These are the platforms a link can be tagged with; their numeric values follow
        /// declaration order, starting at zero.
        /// </summary>
        public enum Client
        {
            /// <summary>
            /// The android client.
            /// </summary>
            Android,

            /// <summary>
            /// The I OS client.
            /// </summary>
            Ios,

            /// <summary>
            /// The UW p client.
            /// </summary>
            Uwp
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ElbeRix.Flow.Client.MvvmCross.Services.Interfaces.ExternalAppUri"/> class.
        /// </summary>
        /// <param name="uri">URI.</param>
        /// <param name="clientType">Client type.</param>
        public ExternalAppUri(string uri, ExternalAppUri.Client clientType)
        {
            // The string is not parsed or validated here, so null and malformed values are stored
            // unchanged.
            Uri = uri;
            ClientType = clientType;
        }

        /// <summary>
        /// Gets the URI.
        /// </summary>
        /// <value>The URI.</value>
        public string Uri { get; private set; }

        /// <summary>
        /// Gets the type of the client.
        /// </summary>
        /// <value>The type of the client.</value>
        public Client ClientType { get; private set; }
    }
}
