/*
 * Adds the evaluation-only settings to the presentation options. It also copies any fetch options
 * into a fresh instance, filling in as much as the source's interfaces provide.
 */
using System;
using System.Collections.Generic;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Client.DebuggerOptions
{
  public class EvaluationOptions : PresentationOptions, IEvaluationOptions
  {
    public IReadOnlyList<string> NamespaceImports { get; set; } = Array.Empty<string>();
    public IReadOnlyList<ExtraAssemblyInfo> ExtraAssemblyInfos { get; set; } = Array.Empty<ExtraAssemblyInfo>();
    public bool PinToTopShouldChangePresentation { get; set; }
    public bool ShowTypeVariables { get; set; } = true;

    /// <summary>A copy of any options, with the evaluation-only ones at their defaults when the source has none.</summary>
    public static EvaluationOptions CopyOf(IValueFetchOptions source)
    {
      var copy = new EvaluationOptions();
      copy.CopyFrom(source);
      // CopyFrom has already taken the fetch and presentation settings. A source that is not
      // IEvaluationOptions leaves empty imports and assembly lists, and ShowTypeVariables stays
      // true. The lists are shared with the source, not duplicated.
      if (source is IEvaluationOptions evaluation)
      {
        copy.NamespaceImports = evaluation.NamespaceImports;
        copy.ExtraAssemblyInfos = evaluation.ExtraAssemblyInfos;
        copy.PinToTopShouldChangePresentation = evaluation.PinToTopShouldChangePresentation;
        copy.ShowTypeVariables = evaluation.ShowTypeVariables;
      }

      return copy;
    }
  }
}
