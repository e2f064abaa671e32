/*
 * Describes an external authorization provider by name, id, authorization address and its scopes.
 */
using System;
using System.Collections.Generic;
using ElbeRix.Framework;

namespace ElbeRix.Flow.Communication.DC.Administration
{
    public class SharedExternalProvider
    {
        /// <summary>
        /// Sets Id to -1 with the given scopes; the parameterless constructor leaves Id at 0 and
        /// Scopes null.
        /// </summary>
        public SharedExternalProvider(IEnumerable<SharedScope> Scopes)
        {
            this.Id = -1;
            this.Scopes = Scopes; 
        }

        public SharedExternalProvider() { }

        [FriendlyName("Provider Name")]
        public String Name { get; set; }

        public int Id { get; set; }

        [FriendlyName("Authorization Url")]
        public String AuthorizationURL { get; set; }

        public IEnumerable<SharedScope> Scopes { get; set; }
    }
}
