/*
 * Exposes the public part of a user: id, name, email and whether the account is active.
 */
using System;

namespace ElbeRix.Flow.Communication.DC.Administration
{
    public class SharedPublicUserInformation
    {
        public String UserId { get; set; }
        public String Name { get; set; }
        public String Email { get; set; }
        public Boolean Active { get; set; }
    }
}
