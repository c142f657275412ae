/*
 * Routes method-navigation requests from two protocol signals, one on the DPA model and one on the
 * solution protocol, to the same member navigation by fully qualified name.
 */
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation;
using JetBrains.Rider.Model;
using FqnNavigator = JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation.FqnNavigator;
using Element = JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation.Element;
using ElementKind = JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation.ElementKind;
using JetBrains.Util.Logging;

namespace JetBrains.DPA.Ide.Rider.Monitoring {
  [UsedImplicitly]
  public class NavigatorStub {
    public NavigatorStub(DpaModel dpaModel, DpaProtocolSolution protocolSolution, FqnNavigator fqnNavigator, Lifetime lifetime) {
      protocolSolution.NavigateToMethod.Advise(lifetime, fqn => {
        // Exceptions from navigation are caught here, so one failed request does not propagate
        // into the signal handler.
        Logger.CatchSilent(() => fqnNavigator.NavigateTo(new Element(ElementKind.Member, fqn, null)));
      });

      dpaModel.NavigateTo.Advise(lifetime, fqn => {
        Logger.CatchSilent(() => fqnNavigator.NavigateTo(new Element(ElementKind.Member, fqn, null)));
      });
    }
  }
}
