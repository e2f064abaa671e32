/*
 * Names a table variable and lists its field names; FieldNames starts as an empty list rather than
 * null.
 */
using System;
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC.Engine
{
    public class SharedTableVariable
    {
        public SharedTableVariable()
        {
            FieldNames = new List<String>();
        }

        public String Name { get; set; }
        public List<String> FieldNames { get; set; }
    }
}
