/*
 * Publishes the current processor facade through a read-only observable property; SetFacade
 * assigns it only while the given lifetime is alive and resets it to null when that lifetime ends.
 */
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using DPA.Core.ControllerScope;

namespace DPA.Core.SolutionComponents.DPA;

public class DpaProcessorFacadeProvider : IProcessorFacadeProvider
{
    private readonly ViewableProperty<IProcessorFacade> myProcessorFacade = new();
    public IReadonlyProperty<IProcessorFacade> ProcessorFacade => myProcessorFacade;

    public void SetFacade(Lifetime lifetime, IProcessorFacade facade)
    {
        lifetime.TryBracket(() => myProcessorFacade.Value = facade, () => myProcessorFacade.Value = null);
    }
}
