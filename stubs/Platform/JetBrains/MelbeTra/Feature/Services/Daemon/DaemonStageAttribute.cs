// Stand-in for the vendor platform's DaemonStageAttribute: a stage of the analysis, a solution
// component that the daemon runs for each document.
using System;
using JetBrains.Application;
using JetBrains.Application.Components;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public sealed class DaemonStageAttribute : ComponentAttribute
  {
    public DaemonStageAttribute(Instantiation instantiation = Instantiation.LegacyDefault) : base(instantiation) { }

    public bool LongRunningStage { get; set; }
    public Type[] HighlightingTypes { get; set; }
  }
}
