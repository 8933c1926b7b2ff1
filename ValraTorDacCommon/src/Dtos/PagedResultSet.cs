using System.Text.Json.Serialization;

namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// This class defines the server response for page based data requests
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PagedResultSet<T>
    {
        /// <summary>
        /// The number of entries skipped in the filtered results prior to pagination
        /// </summary>
        public int skip { get; set; }
        
        /// <summary>
        /// The maximum number of entries returned in the filtered results
        /// </summary>
        public int limit { get; set; }

        /// <summary>
        /// The number of entries returned in the response
        /// </summary>
        public int count { get; set; }

        /// <summary>
        /// The total number of possible filtered results
        /// </summary>
        [JsonPropertyName("total_count")]
        public long TotalCount { get; set; }
        
        /// <summary>
        /// The record data
        /// </summary>
        public List<T> data { get; set; }

        /// <summary>
        /// Constructs a new pagination object
        /// </summary>
        public PagedResultSet()
        {
            // Starts with an empty list so data is never null when nothing is assigned.
            data = new List<T>();
        }

        /// <summary>
        /// Builds a page from the pagination request and the rows already fetched. TotalCount is
        /// not set here and stays 0 unless the caller assigns it.
        /// </summary>
        public PagedResultSet(Pagination pagination, List<T> results)
        {
            skip = pagination.skip;
            limit = pagination.limit;
            // count is the number of rows actually returned, so it can be below limit on the last
            // page, e.g. skip 100, limit 50 with 120 matches gives count 20.
            count = results.Count();
            data = results;
        }
    }
}
