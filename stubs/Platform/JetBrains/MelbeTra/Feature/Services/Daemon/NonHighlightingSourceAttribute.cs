// Stand-in for the vendor platform's NonHighlightingSourceAttribute: marks a code-analysis component
// that produces no highlighting.
using System;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class NonHighlightingSourceAttribute : Attribute
  {
  }
}
