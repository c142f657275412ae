// Stand-in for the vendor platform's GraphInputSettings: what a view of an architecture graph shows.
using System.Collections.Generic;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture
{
  public class GraphInputSettings
  {
    public GraphInputSettings(ICollection<IProject> scope, bool includeTransitive, ArchitectureGroupings groupings, bool showDiff, bool showPaths, bool showNuGet)
    {
      Scope = scope;
      IncludeTransitive = includeTransitive;
      Groupings = groupings;
      ShowDiff = showDiff;
      ShowPaths = showPaths;
      ShowNuGet = showNuGet;
    }

    public ICollection<IProject> Scope { get; }
    public bool IncludeTransitive { get; }
    public ArchitectureGroupings Groupings { get; }
    public bool ShowDiff { get; }
    public bool ShowPaths { get; }
    public bool ShowNuGet { get; }
  }
}
