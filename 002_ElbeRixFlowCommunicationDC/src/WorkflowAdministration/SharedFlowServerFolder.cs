/*
 * A folder in the flow server tree: identity, name, parent, package and lock flags, a hashed key,
 * and an optional subscription link from which the subscription state is derived.
 */
namespace ElbeRix.Flow.Communication.DC.WorkflowAdministration
{
#pragma warning disable

    using System;

    public class SharedFlowServerFolder
    {
        /// <summary>
        /// Passes a null subscription link to the full constructor, so folders made this way report
        /// IsSubscribed as false.
        /// </summary>
        public SharedFlowServerFolder(Guid identifier, string name, Guid parentIdentifierOrEmptyGuid, bool applicationPackage, bool locked, string hashedKey) : this(identifier, name, parentIdentifierOrEmptyGuid, null, applicationPackage, locked, hashedKey)
        {
        }

        public SharedFlowServerFolder(Guid identifier, string name, Guid parentIdentifierOrEmptyGuid, string subscriptionLinkOrNull, bool applicationPackage, bool locked, string hashedKey)
        {
            this.Identifier = identifier;
            this.Name = name;
            this.ParentIdentifierOrEmptyGuid = parentIdentifierOrEmptyGuid;
            this.SubscriptionLinkOrNull = subscriptionLinkOrNull;
            this.IsApplicationPackage = applicationPackage;
            this.Locked = locked;
            this.HashedKey = hashedKey;
        }

        /// <summary>
        /// Leaves every property at its default: Guid.Empty identifiers, null strings and false
        /// flags.
        /// </summary>
        public SharedFlowServerFolder()
        {
        }

        public Guid Identifier { get; set; }

        public string Name { get; set; }

        public Guid ParentIdentifierOrEmptyGuid { get; set; }

        /// <summary>
        /// True only for a non-empty link; both null and "" count as not subscribed. There is no
        /// setter, so set SubscriptionLinkOrNull instead.
        /// </summary>
        public bool IsSubscribed
        {
            get
            {
                return !string.IsNullOrEmpty(this.SubscriptionLinkOrNull);
            }
        }

        public bool IsApplicationPackage { get; set; }

        public bool Locked { get; set; }

        public string HashedKey { get; set; }

        public string SubscriptionLinkOrNull { get; set; }
    }

#pragma warning restore
}
