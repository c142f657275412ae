// Stand-in for the vendor platform's zone of the code model's feature implementations.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.MelbeTra.Resources.Shell
{
  public interface PsiFeaturesImplZone : IZone
  {
  }
}
