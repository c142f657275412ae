// Stand-in for the vendor platform's IAspMvcZone: the zone of the web framework's MVC support.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.MelbeTra.Psi.Asp.Mvc
{
  public interface IAspMvcZone : IZone
  {
  }
}
