using Swashbuckle.AspNetCore.Annotations;
using Swashbuckle.AspNetCore.Filters;
using System.ComponentModel.DataAnnotations;

namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// Creates an example org dto
    /// </summary>
    public class CreateOrgDtoExample : IExamplesProvider<CreateOrgDto>
    {
        /// <summary>
        /// Supplies the sample body shown in the API docs; the name keeps to the lowercase, digit
        /// and underscore pattern required on CreateOrgDto.
        /// </summary>
        public CreateOrgDto GetExamples()
        {
            // A new instance is returned on each call.
            return new CreateOrgDto()
            {
                name = "my_org_name",
                description = "My organization description"
            };
        }
    }

    /// <summary>
    /// The request payload for organization creation
    /// </summary>
    public class CreateOrgDto
    {
        /// <summary>
        /// A unique name for this organization
        /// </summary>        
        [Length(0, 64)]
        [Required]
        [RegularExpression("^[a-z0-9_]{1,64}$")]
        [SwaggerSchema(
            Title = "titel",
            Description = "Org Name",
            Required = new[] { "req1" },
            Nullable = false,
            Format = "format"
        )]
        public string name { get; set; } = string.Empty;
        /// <summary>
        /// A description for this organization
        /// </summary>
        [Required]
        [Length(0, 4096)]
        public string description { get; set; } = string.Empty;
    }
}
