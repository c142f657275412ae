// Stand-in for the vendor platform's IPsiServices: the services of the solution's code model.
namespace JetBrains.MelbeTra.Psi
{
  public interface IPsiServices
  {
  }
}
