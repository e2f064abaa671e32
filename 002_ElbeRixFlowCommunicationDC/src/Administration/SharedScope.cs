/*
 * Names one provider scope with its numeric id; only a two-argument constructor exists.
 */
using System;

namespace ElbeRix.Flow.Communication.DC.Administration
{
    public class SharedScope
    {
        public SharedScope(String Name, int id)
        {
            this.Name = Name;
            this.Id = id;
        }

        public String Name { get; set; }

        public int Id { get; set; }
    }
}
