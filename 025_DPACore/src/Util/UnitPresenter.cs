/*
 * Formats durations, counts and sizes for display. Counts use N0, so digits are grouped by the
 * current culture. When withUnits is set, a localized unit word follows in singular or plural form
 * to match the count. Commands and Times are extension methods on long, while the others are plain
 * static calls.
 */
using DPA.Core.Resources;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using System;

namespace DPA.Core.Util
{
  public static class UnitPresenter
  {
    public static string Duration(TimeSpan duration, bool withUnits = true)
    {
      if (!withUnits)
        return SizeConverter.ToMsFloor(duration).ToString("N0");

      return $"{SizeConverter.ToMsFloor(duration):N0} {Strings.MillisecondsShort}";
    }

    public static string Records(long recordsCount, bool withUnits = true)
    {
      if (!withUnits)
        return recordsCount.ToString("N0");

      // The count is cast to int only to pick the word form; the printed number is still the full
      // long.
      var recordString = CultureAwareSingularToPlural.ToPluralOrSingular(Strings.Record, (int)recordsCount);
      return $"{recordsCount:N0} {recordString}";
    }

    public static string Commands(this long commandCount, bool withUnits = true)
    {
      if (!withUnits)
        return commandCount.ToString("N0");

      var commandString = CultureAwareSingularToPlural.ToPluralOrSingular(Strings.Command, (int)commandCount);
      return $"{commandCount:N0} {commandString}";
    }
    
    public static string Times(this long times, bool withUnits = true)
    {
      if (!withUnits)
        return times.ToString("N0");

      var timeString = CultureAwareSingularToPlural.ToPluralOrSingular(Strings.Time, (int)times);
      return $"{times:N0} {timeString}";
    }

    public static string Connections(long connectionCount, bool withUnits = true)
    {
      if (!withUnits)
        return connectionCount.ToString("N0");

      var connectionString = CultureAwareSingularToPlural.ToPluralOrSingular(Strings.Connection, (int)connectionCount);
      return $"{connectionCount:N0} {connectionString}";
    }

    public static string Issues(long issuesCount, bool withUnits = true)
    {
      if (!withUnits)
        return issuesCount.ToString("N0");

      var issueString = CultureAwareSingularToPlural.ToPluralOrSingular(Strings.Issue, (int)issuesCount);
      return $"{issuesCount:N0} {issueString}";
    }

    public static string Megabytes(long allocationAmount)
    {
      // Values under 1024 come out in bytes, not megabytes, because ConvertToMB switches units at
      // that point.
      return SizeConverter.ConvertToMB(allocationAmount);
    }

    public static string Bytes(long allocationAmount)
    {
      // Always the full byte count with grouping; for example, 1048576 gives 1,048,576 with comma
      // separators.
      return $"{allocationAmount:N0} {Strings.BytesShort}";
    }
  }
}
