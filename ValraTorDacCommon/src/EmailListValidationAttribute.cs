using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ValraTor.DacCommon
{
    /// <summary>
    /// Valid for a list of at most max entries that are all e-mail addresses; a missing list is
    /// left to [Required].
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    public class EmailListValidationAttribute : ValidationAttribute
    {
        private readonly int _max;

        public EmailListValidationAttribute(int max)
        {
            _max = max;
        }

        public override bool IsValid(object? value)
        {
            if (value == null)
            {
                return true;
            }
            var email = new EmailAddressAttribute();
            return value is IList<string> list && list.Count <= _max && list.All(email.IsValid);
        }
    }
}
