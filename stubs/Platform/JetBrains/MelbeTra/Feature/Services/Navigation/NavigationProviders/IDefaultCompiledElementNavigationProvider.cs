// Stand-in for the vendor platform's IDefaultCompiledElementNavigationProvider: a provider of the places
// that navigation to a compiled element goes to by default (its decompiled or external source).
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.NavigationProviders
{
  public interface IDefaultCompiledElementNavigationProvider : INavigationProvider<ICompiledElement>
  {
  }
}
