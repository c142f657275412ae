/*
 * Converts between byte counts, durations and their short text forms, using the localized unit
 * abbreviations both for printing and for parsing.
 */
using DPA.Core.Resources;
using JetBrains.Annotations;
using System;
using System.Text.RegularExpressions;

namespace DPA.Core.Util
{
  public class SizeConverter
  {
    [NotNull]
    public static string ConvertToMB(long value)
    {
      // Values under 1024 print as whole bytes. Anything larger prints in megabytes with one
      // decimal, e.g. 1572864 gives 1.5 and 2048 gives 0.0.
      if (value < 1024)
        return $"{value} {Strings.BytesShort}";
      return $"{value / (1024.0 * 1024.0):N1} {Strings.MegaBytesShort}";
    }

    public static long? TryParseBytes(string input)
    {
      // Accepts digits, optional whitespace, then exactly one unit. The unit strings go into the
      // pattern as they are, so any regex character in them takes effect.
      var regex = new Regex("^(\\d+)\\s*(" + Strings.BytesShort + "|" + Strings.KiloBytesShort + "|" + Strings.MegaBytesShort + "|" + Strings.GigaBytesShort
                                                                                              + "|" + Strings.TeraBytesShort + ")$");
      var match = regex.Match(input);

      if (match.Groups.Count != 3)
        return null;

      // Input that doesn't match leaves group 1 empty, so this parse fails and null is returned.
      // Digit strings too long for a long also give null.
      if (!long.TryParse(match.Groups[1].Value, out var count))
        return null;

      if(match.Groups[2].Value == Strings.BytesShort)
        return count;

      // Units step by powers of 1024; for example, 10 with the kilobyte unit gives 10240.
      if(match.Groups[2].Value == Strings.KiloBytesShort)
        return count * 1024;

      if(match.Groups[2].Value == Strings.MegaBytesShort)
        return count * 1024 * 1024;

      if(match.Groups[2].Value == Strings.GigaBytesShort)
        return count * 1024 * 1024 * 1024;

      if(match.Groups[2].Value == Strings.TeraBytesShort)
        return count * 1024 * 1024 * 1024 * 1024;

      return null;
    }

    public static TimeSpan? TryParseTime(string input)
    {
      // Same scheme as TryParseBytes, applied to milliseconds, seconds and minutes.
      var regex = new Regex("^(\\d+)\\s*(" + Strings.MillisecondsShort + "|" + Strings.SecondsShort + "|" + Strings.MinutesShort + ")$");
      var match = regex.Match(input);

      if (match.Groups.Count != 3)
        return null;

      if (!long.TryParse(match.Groups[1].Value, out var count))
        return null;

      if (match.Groups[2].Value == Strings.MillisecondsShort)
        return TimeSpan.FromMilliseconds(count);

      if (match.Groups[2].Value == Strings.SecondsShort)
        return TimeSpan.FromSeconds(count);

      if (match.Groups[2].Value == Strings.MinutesShort)
        return TimeSpan.FromMinutes(count);

      return null;
    }

    /// <summary>
    /// 1.5 ms gives 2 here and 1 from ToMsFloor.
    /// </summary>
    public static int ToMsCeiling(TimeSpan duration)
=> (int)Math.Ceiling(duration.TotalMilliseconds);

    public static int ToMsFloor(TimeSpan duration)
      => (int)Math.Floor(duration.TotalMilliseconds);

    public static string ToShortTime(TimeSpan duration)
    {
      // The comparisons are strict, so exactly 60 seconds prints as 60.0 seconds while 90 seconds
      // prints as 1.5 minutes. Anything under one second prints as floored milliseconds.
      if (duration.TotalMinutes > 1)
        return $"{duration.TotalMinutes:N1} {Strings.MinutesShort}";
      if (duration.TotalSeconds > 1)
        return $"{duration.TotalSeconds:N1} {Strings.SecondsShort}";
      return $"{ToMsFloor(duration)} {Strings.MillisecondsShort}";
    }

    /// <summary>
    /// Any partial megabyte rounds up, so 1 byte gives 1 here and 0 from BytesToMBFloor.
    /// </summary>
    public static int BytesToMBCeiling(long bytes)
      => (int)Math.Ceiling(bytes / 1024.0 / 1024.0);

    public static int BytesToMBFloor(long bytes)
      => (int)Math.Floor(bytes / 1024.0 / 1024.0);

    public static long MBToBytes(int megabytes)
    {
      // The long factors make the product a long, so 4096 gives 4294967296 without int overflow.
      return megabytes * 1024L * 1024L;
    }
  }
}
