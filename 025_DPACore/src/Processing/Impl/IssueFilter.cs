using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DPA.Core.Model;

namespace DPA.Core.Processing.Impl
{
  /// <summary>
  /// Matches issues by masks of the process, module, type and method they come from; a mask may
  /// use * (any run of characters) and ? (any one character), and matches regardless of case.
  /// </summary>
  public sealed record IssueFilter(string ProcessName, string ModuleName, string TypeName, string MethodName)
  {
    /// <summary>
    /// True when the process matches and the module, type and method masks match one frame of the
    /// stack trace; masks that are all * match any stack, even an empty one.
    /// </summary>
    public bool Matches(string processName, StackTrace stackTrace)
    {
      if (!MaskMatches(ProcessName, processName)) return false;
      if (IsAny(ModuleName) && IsAny(TypeName) && IsAny(MethodName)) return true;
      return stackTrace != null && stackTrace.StackFrames.Any(frame => frame?.Method != null
        && MaskMatches(ModuleName, frame.Method.Module?.Name)
        && MaskMatches(TypeName, frame.Method.NameParts?.NamespaceAndType)
        && MaskMatches(MethodName, frame.Method.NameParts?.Name));
    }

    private static bool IsAny(string mask) => string.IsNullOrEmpty(mask) || mask == "*";

    public static bool MaskMatches(string mask, string value)
    {
      if (IsAny(mask)) return true;
      if (value == null) return false;
      var pattern = "^" + Regex.Escape(mask).Replace("\\*", ".*").Replace("\\?", ".") + "$";
      return Regex.IsMatch(value, pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    }
  }

  /// <summary>
  /// The filters in force: an issue passes when it matches one of the include filters (or there
  /// are none) and none of the exclude filters.
  /// </summary>
  public sealed class FilterState
  {
    public FilterState(IEnumerable<IssueFilter> includeFilters, IEnumerable<IssueFilter> excludeFilters)
    {
      IncludeFilters = (includeFilters ?? Array.Empty<IssueFilter>()).ToArray();
      ExcludeFilters = (excludeFilters ?? Array.Empty<IssueFilter>()).ToArray();
    }

    public IssueFilter[] IncludeFilters { get; }
    public IssueFilter[] ExcludeFilters { get; }
  }

  public static class IssuesFilterLogic
  {
    public static bool PassFilter(FilterState filterState, StackTrace stackTrace, string processName)
    {
      if (filterState == null) return true;
      if (filterState.IncludeFilters.Length > 0 && !filterState.IncludeFilters.Any(filter => filter.Matches(processName, stackTrace)))
        return false;
      return !filterState.ExcludeFilters.Any(filter => filter.Matches(processName, stackTrace));
    }

    public static bool PassFilter(FilterState filterState, Issue issue) =>
      PassFilter(filterState, issue.StackTrace, issue.LastOccurrence?.SessionInfo?.ProcessName);
  }
}
