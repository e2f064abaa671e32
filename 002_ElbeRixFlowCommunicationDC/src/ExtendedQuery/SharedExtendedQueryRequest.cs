/*
 * Shapes paged queries. SharedExtendedQueryRequest is the abstract base for requests: page size
 * and number, archive and finished flags, a string filter and order-by fields.
 * SharedExtendedQueryResponse<T> returns one page of results with its counts and page data. Each
 * constructor creates its list, so a new object starts with an empty list rather than null.
 */
using System;
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC.ExtendedQuery
{
    public abstract class SharedExtendedQueryRequest
    {
        protected SharedExtendedQueryRequest()
        {
            OrderByFields = new List<SharedOrderByField>();
        }
        public Int32 PageSize { get; set; }
        public Int32 PageNumber { get; set; }
        public Boolean WithArchive { get; set; }
        public Boolean WithFinished { get; set; }
        public String StringFieldsFilter { get; set; }
        public List<SharedOrderByField> OrderByFields { get; set; }
    }

    public class SharedExtendedQueryResponse<T>
    {
        public SharedExtendedQueryResponse()
        {
            QueryResult = new List<T>();
        }
        public Int32 MainCount { get; set; }
        public Int32 TotalCount { get; set; }
        public Int32 PageCount { get; set; }
        public Int32 PageNumber { get; set; }
        public List<T> QueryResult { get; set; }
    }

    public class SharedOrderByField
    {
        public String Name { get; set; }
        public Boolean Asc { get; set; }
    }
}
