// Stand-in for the vendor platform's HighlightingSourceAttribute: names the highlighting types a
// code-analysis component produces.
using System;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class HighlightingSourceAttribute : Attribute
  {
    public Type[] HighlightingTypes { get; set; }
  }
}
