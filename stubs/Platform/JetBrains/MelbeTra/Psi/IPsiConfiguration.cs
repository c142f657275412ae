// Stand-in for the vendor platform's IPsiConfiguration: the settings of the code model.

namespace JetBrains.MelbeTra.Psi
{
  public interface IPsiConfiguration
  {
  }
}
