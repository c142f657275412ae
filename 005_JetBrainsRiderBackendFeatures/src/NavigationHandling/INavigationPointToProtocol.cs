/*
 * Contract for turning a navigation point into a protocol Navigation. IsApplicable says whether
 * this converter handles the point, and Convert never returns null.
 */
using JetBrains.Annotations;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.NavigationHandling
{
  public interface INavigationPointToProtocol
  {
    bool IsApplicable(INavigationPoint p);
    [NotNull] Navigation Convert(INavigationPoint p, NavigationOptions options);
  }
}
