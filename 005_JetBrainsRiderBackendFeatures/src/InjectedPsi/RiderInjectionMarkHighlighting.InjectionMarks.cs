using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.InjectedPsi
{
  public partial class RiderInjectionMarkHighlighting
  {
    /// <summary>
    /// The hidden group of the injection marks, which the IDE reads to highlight injected code.
    /// </summary>
    [RegisterStaticHighlightingsGroup(typeof(Strings), nameof(Strings.InjectionMarksHighlightingGroup_Text), true)]
    public class InjectionMarks
    {
    }
  }
}
