// Stand-in for the vendor platform's language support zone.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.MelbeTra.Psi
{
  public interface IPsiLanguageZone : IZone
  {
  }
}
