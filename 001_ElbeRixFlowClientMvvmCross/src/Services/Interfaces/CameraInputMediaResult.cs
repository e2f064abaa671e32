/*
 * Pairs a captured media stream with its file type string, so the two travel together as one
 * result whose properties are set only in the constructor.
 */
namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    using System.IO;

    /// <summary>
    /// Camera input media result.
    /// </summary>
    public class CameraInputMediaResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:ElbeRix.Flow.Client.MvvmCross.Services.Interfaces.CameraInputMediaResult"/> class.
        /// </summary>
        /// <param name="mediaStream">Media stream.</param>
        /// <param name="fileType">File type.</param>
        public CameraInputMediaResult(Stream mediaStream, string fileType)
        {
            // The stream is stored as passed, not read or rewound, and this class never disposes
            // it, so closing it stays with the code that holds the result.
            MediaStream = mediaStream;
            FileType = fileType;
        }

        /// <summary>
        /// Gets the media stream.
        /// </summary>
        /// <value>The media stream.</value>
        public Stream MediaStream { get; private set; }

        /// <summary>
        /// Gets the type of the file.
        /// </summary>
        /// <value>The type of the file.</value>
        public string FileType { get; private set; }
    }
}
