// Stand-in for the vendor platform's code editing zone.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.MelbeTra.Feature.Services
{
  public interface ICodeEditingZone : IZone
  {
  }
}
