/*
 * Keeps each filter list of FilteringSettings as one string: filters are joined by newlines and
 * each filter's fields by tabs. The Get methods split that text back into filters. The Add methods
 * merge new lines into the stored ones, drop repeats and write the whole string back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using JetBrains.Application.Settings;
using JetBrains.dotCover.Workspace.Contract.Filtering;

namespace JetBrains.dotCover.Interactive.Core.FilterManagement.Model
{
  /// <summary>
  /// Reads and adds the filters of a settings store (see FilteringSettings).
  /// </summary>
  public static class FilteringSettingsEx
  {
    public static void AddIncludeFilter(this IContextBoundSettingsStore store, IEnumerable<CoverageFilter> filters) =>
      Add(store, s => s.IncludeFilters, filters.Select(Write));

    public static void AddExcludeFilter(this IContextBoundSettingsStore store, IEnumerable<CoverageFilter> filters) =>
      Add(store, s => s.ExcludeFilters, filters.Select(Write));

    public static void AddAttributeFilter(this IContextBoundSettingsStore store, IEnumerable<AttributeFilter> filters) =>
      Add(store, s => s.AttributeFilters, filters.Select(f => string.Join("\t", f.ClassMask, f.IsEnabled)));

    public static CoverageFilterSet GetCoverageFilters(this IContextBoundSettingsStore store) =>
      new CoverageFilterSet(Lines(store, s => s.IncludeFilters).Select(ReadCoverageFilter), Lines(store, s => s.ExcludeFilters).Select(ReadCoverageFilter));

    public static AttributeFilterSet GetAttributeFilters(this IContextBoundSettingsStore store) =>
      new AttributeFilterSet(Lines(store, s => s.AttributeFilters).Select(fields => new AttributeFilter(fields[0], bool.Parse(fields[1]))));

    /// <summary>
    /// Writes five fields in this order, which ReadCoverageFilter depends on. The enabled flag is
    /// written as True or False, which bool.Parse reads back.
    /// </summary>
    private static string Write(CoverageFilter filter) =>
      string.Join("\t", filter.ModuleMask, filter.ModuleVersionMask, filter.ClassMask, filter.FunctionMask, filter.IsEnabled);

    /// <summary>
    /// A line with fewer than five fields throws IndexOutOfRangeException, and a fifth field that
    /// is not a boolean makes bool.Parse throw.
    /// </summary>
    private static CoverageFilter ReadCoverageFilter(string[] fields) =>
      new CoverageFilter(fields[0], fields[1], fields[2], fields[3], bool.Parse(fields[4]));

    /// <summary>
    /// A missing value counts as empty text and empty lines are dropped, so an unset entry yields
    /// no filters.
    /// </summary>
    private static IEnumerable<string[]> Lines(IContextBoundSettingsStore store, Expression<Func<FilteringSettings, string>> entry) =>
      (store.GetValue(entry) ?? "").Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(line => line.Split('\t'));

    private static void Add(IContextBoundSettingsStore store, Expression<Func<FilteringSettings, string>> entry, IEnumerable<string> lines)
    {
      // Stored lines are rejoined the same way as new ones so that Distinct compares them as equal
      // text. Distinct keeps the first copy, so the result holds the old lines first, then the new
      // ones.
      var old = Lines(store, entry).Select(fields => string.Join("\t", fields));
      store.SetValue(entry, string.Join("\n", old.Concat(lines).Distinct()));
    }
  }
}
