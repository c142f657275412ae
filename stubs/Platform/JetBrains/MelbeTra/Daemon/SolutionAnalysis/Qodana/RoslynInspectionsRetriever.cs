// Stand-in for the vendor platform's retriever of the analyzers' inspections (a host: this host
// loads no analyzer, so there are none).
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis.Qodana
{
  [SolutionComponent]
  public class RoslynInspectionsRetriever : IRoslynInspectionsRetriever
  {
    public IList<ConfigurableSeverityItem> RetrieveSeverities() => new List<ConfigurableSeverityItem>();
  }
}
