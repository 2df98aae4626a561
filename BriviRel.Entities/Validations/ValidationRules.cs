using System.Text.RegularExpressions;

namespace BriviRel.Entities
{
    /// <summary>Broken by a text shorter than MinLenght; an empty value is left to IsNotNullOrEmptyRule.</summary>
    public class MinLenghtRule<T> : IValidationRule<T>
    {
        public int MinLenght { get; set; }

        public string ValidationMessage { get; set; }

        public bool Check(T value) => string.IsNullOrEmpty(value?.ToString()) || value.ToString().Length >= MinLenght;
    }

    /// <summary>Broken by a text longer than MaxLenght.</summary>
    public class MaxLengthRule<T> : IValidationRule<T>
    {
        public int MaxLenght { get; set; }

        public string ValidationMessage { get; set; }

        public bool Check(T value) => value == null || value.ToString().Length <= MaxLenght;
    }

    /// <summary>Broken by a text that does not match Expression; an empty value passes.</summary>
    public class ExpressionRule<T> : IValidationRule<T>
    {
        public string Expression { get; set; }

        public string ValidationMessage { get; set; }

        public bool Check(T value) => string.IsNullOrEmpty(value?.ToString()) || Regex.IsMatch(value.ToString(), Expression);
    }

    /// <summary>Broken by a text holding any of the characters that DangerousChar matches.</summary>
    public class ExpressionDangerousCharsUpdateRule<T> : IValidationRule<T>
    {
        public string DangerousChar { get; set; }

        public string ValidationMessage { get; set; }

        public bool Check(T value) => string.IsNullOrEmpty(value?.ToString()) || !Regex.IsMatch(value.ToString(), DangerousChar);
    }
}
