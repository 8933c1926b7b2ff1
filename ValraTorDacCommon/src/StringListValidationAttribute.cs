using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ValraTor.DacCommon
{
    /// <summary>
    /// Valid for a list of at most maxCount entries, none longer than maxLength characters; a
    /// missing list is left to [Required].
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    public class StringListValidationAttribute : ValidationAttribute
    {
        private readonly int _maxCount;
        private readonly int _maxLength;

        public StringListValidationAttribute(int maxCount, int maxLength)
        {
            _maxCount = maxCount;
            _maxLength = maxLength;
        }

        public override bool IsValid(object? value)
        {
            if (value == null)
            {
                return true;
            }
            return value is IList<string> list && list.Count <= _maxCount && list.All(s => s != null && s.Length <= _maxLength);
        }
    }
}
