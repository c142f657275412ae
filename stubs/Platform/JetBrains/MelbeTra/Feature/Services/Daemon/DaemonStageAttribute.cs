// Stand-in for the vendor platform's DaemonStageAttribute: marks a stage of the daemon (a component
// of the solution), with the stages it runs after and before.
using System;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  [AttributeUsage(AttributeTargets.Class, Inherited = false)]
  public sealed class DaemonStageAttribute : ComponentAttribute
  {
    public DaemonStageAttribute(Instantiation instantiation = Instantiation.LegacyDefault) : base(instantiation) { }

    public Type[] StagesBefore { get; set; } = Type.EmptyTypes;
    public Type[] StagesAfter { get; set; } = Type.EmptyTypes;
    public Type[] HighlightingTypes { get; set; } = Type.EmptyTypes;
    public bool LongRunningStage { get; set; }
  }
}
