// Stand-in for the vendor platform's ICompiledElement: an element of the code read from an assembly, with its module.
using JetBrains.MelbeTra.Psi.Modules;

namespace JetBrains.MelbeTra.Psi
{
  public interface ICompiledElement : IDeclaredElement
  {
    IPsiModule Module { get; }
  }
}
