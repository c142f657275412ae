using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Autofac;

namespace Mono.Debugging.Win32.CallStacks.Presenting.Managed.Presenters
{
  /// <summary>The presenter of a method: that of the first of the session's creators, by priority (highest first), that takes the method.</summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorMethodPresenterFactory
  {
    private readonly IReadOnlyList<IMethodPresenterCreator> myCreators;

    public CorMethodPresenterFactory([NotNull] IEnumerable<IMethodPresenterCreator> creators)
    {
      myCreators = creators.OrderByDescending(x => (x as IOrdered)?.Priority ?? 0).ToList();
    }

    [CanBeNull]
    public IMethodPresenter CreatePresenter([NotNull] MethodPresentingContext context) =>
      myCreators.Select(x => x.TryCreate(context, this)).FirstOrDefault(x => x != null);
  }
}
