// Stand-in for the vendor platform's text-controls zone.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.TextControl
{
  public interface ITextControlsZone : IZone
  {
  }
}
