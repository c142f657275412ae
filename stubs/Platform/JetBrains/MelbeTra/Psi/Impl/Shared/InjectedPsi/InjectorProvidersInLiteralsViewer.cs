// Stand-in for the vendor platform's InjectorProvidersInLiteralsViewer: the injectors into literals that a product supports.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.MelbeTra.Psi.Impl.Shared.InjectedPsi
{
  public abstract class InjectorProvidersInLiteralsViewer
  {
    protected InjectorProvidersInLiteralsViewer(IEnumerable<IInjectorProviderInLiterals> providers)
    {
      Providers = providers.ToList();
    }

    public IReadOnlyList<IInjectorProviderInLiterals> Providers { get; }
  }
}
