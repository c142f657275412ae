// Stand-in for the vendor platform's IRoslynInspectionsRetriever: the inspections of the analyzers
// that the solution's projects reference.
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.Daemon;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis.Qodana
{
  public interface IRoslynInspectionsRetriever
  {
    IList<ConfigurableSeverityItem> RetrieveSeverities();
  }
}
