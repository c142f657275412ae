/*
 * Converts timestamps to and from one fixed US-style UTC text form, with looser parsing fallbacks
 * for text written in other forms.
 */
using System;
using System.Globalization;

namespace JetBrains.Profiler.ProfilingSessions.Util
{
  public static class DateTimeUtil
  {
    private static readonly CultureInfo myCulture = CultureInfo.CreateSpecificCulture("en-US");
    /// <summary>
    /// The escaped slash and colons stay literal whatever the culture. The hour uses the 12-hour
    /// clock with an AM/PM marker, so 14:05:09 UTC is written as 2:05:09 PM.
    /// </summary>
    private const string myFormat = "M\\/d\\/yyyy h\\:mm\\:ss tt";

    public static string DateToString(DateTime dateTime)
    {
      return dateTime.ToUniversalTime()
        .ToString(myFormat, myCulture);
    }
    public static DateTime StringToDate(string str)
    {
      // Tries the exact format first, then loose en-US parsing, then current-culture parsing, then
      // default parsing; if every attempt fails, the result is DateTime.MinValue.
      if (!DateTime.TryParseExact(str, myFormat, myCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var result))
        if (!DateTime.TryParse(str, myCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out result))
          if (!DateTime.TryParse(str, CultureInfo.CurrentCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out result))
            if (!DateTime.TryParse(str, out result))
              result = DateTime.MinValue;

      return result;
    }
  }
}
