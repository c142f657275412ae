// Stand-in for the vendor platform's HighlightingSourceAttribute: the highlightings that a class
// makes.
using System;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class HighlightingSourceAttribute : Attribute
  {
    public Type[] HighlightingTypes { get; set; }
  }
}
