/*
 * Holds a table as a list of field names and a list of rows, each row a list of objects.
 */
using System;
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC.Engine
{
    public class SharedTable
    {
        /// <summary>
        /// Both lists start empty rather than null.
        /// </summary>
        public SharedTable()
        {
            FieldNames = new List<String>();
            Rows = new List<List<Object>>();
        }

        public List<String> FieldNames { get; set; }
        public List<List<Object>> Rows { get; set; }
    }
}
