using System.Globalization;
using JdbcDriver.Backend.Contracts.Models;

namespace JdbcDriver.Backend.Contracts.Translators
{
    /// <summary>
    /// <p>Values travel as text: a request's text becomes the parameter's value (SQL NULL when absent),
    /// and a value read from the database becomes text for the frontend.</p>
    /// </summary>
    public static class ValueTranslator
    {
        public static object ToValue(this RdSetValueRequest request)
        {
            return request.Value ?? (object)DBNull.Value;
        }

        public static string? ToRdValue(this object? value)
        {
            return value switch
            {
                null or DBNull => null,
                byte[] bytes => Convert.ToHexString(bytes),
                DateTime dateTime => dateTime.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture),
                DateTimeOffset dateTimeOffset => dateTimeOffset.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF zzz", CultureInfo.InvariantCulture),
                IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
                _ => value.ToString()
            };
        }
    }
}
