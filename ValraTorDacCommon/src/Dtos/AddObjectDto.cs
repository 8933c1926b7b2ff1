using Microsoft.AspNetCore.Http;
using System.ComponentModel.DataAnnotations;

namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// Provides a structure for adding a new file to an existing DAC
    /// </summary>
    public class AddObjectDto
    {
        /// <summary>
        /// The file to add
        /// </summary>
        [Required]
        public required IFormFile file { get; set; } 
        
        /// <summary>
        /// The name of the object
        /// </summary>
        [Required]
        public string name { get; set; } = string.Empty;
        
        /// <summary>
        /// The description of the object
        /// </summary>
        [Required]
        public string description { get; set; } = string.Empty;
        
        /// <summary>
        /// The full path / URI of the file
        /// </summary>
        [Required]
        public string path { get; set; } = string.Empty;
    }
}
