/*
 * Carries a login error that has a title separate from its description. The description also
 * becomes the exception's Message, so code that catches a plain Exception still sees it.
 */
namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    using System;
    /// <summary>
    /// Open identifier exception.
    /// </summary>
    public class OpenIdException : Exception
    {
        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; private set; }

        /// <summary>
        /// Gets the open identifier error description.
        /// </summary>
        /// <value>The open identifier error description.</value>
        public string OpenIdErrorDescription { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ElbeRix.Flow.Client.MvvmCross.Services.Interfaces.OpenIdException"/> class.
        /// </summary>
        /// <param name="title">Title.</param>
        /// <param name="openIdErrorDescription">Open identifier error description.</param>
        public OpenIdException(string title, string openIdErrorDescription)
            : base(openIdErrorDescription)
        {
            // Both values are kept as given with no null check; a null description leaves Message
            // at the Exception default text.
            this.Title = title;
            this.OpenIdErrorDescription = openIdErrorDescription;
        }
    }
}
