// Stand-in for the vendor platform's StaticSeverityHighlightingAttribute: a highlighting of a fixed
// severity, in a group, with how it yields to overlapping ones.
using System;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class StaticSeverityHighlightingAttribute : Attribute
  {
    public StaticSeverityHighlightingAttribute(Severity severity, Type group)
    {
      Severity = severity;
      Group = group;
    }

    public Severity Severity { get; }
    public Type Group { get; }
    public OverlapResolveKind OverlapResolve { get; set; }
    public bool ShowToolTipInStatusBar { get; set; } = true;
    public string AttributeId { get; set; }
  }
}
