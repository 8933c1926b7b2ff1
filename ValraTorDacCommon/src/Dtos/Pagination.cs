using Microsoft.AspNetCore.Http;
using System.ComponentModel.DataAnnotations;

namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// This class controls pagination
    /// </summary>
    public class Pagination
    {
        /// <summary>
        /// The number of filtered results to ignore before returning results
        /// </summary>
        public int skip { get; set; }

        /// <summary>
        /// The maximum number of filtered results to return
        /// </summary>
        [Range(1,5000)]
        public int limit { get; set; } = 50;
    }
}
