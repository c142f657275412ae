/*
 * Holds the current processor facade as a viewable property that others can read or subscribe to.
 */
using DPA.Core.ControllerScope;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace DPA.Monitoring.Services
{
  public class MonitoringProcessorFacadeProvider : IProcessorFacadeProvider
  {
    private readonly ViewableProperty<IProcessorFacade> myProcessorFacade = new ViewableProperty<IProcessorFacade>();
    public IReadonlyProperty<IProcessorFacade> ProcessorFacade => myProcessorFacade;

    public void SetFacade(Lifetime lifetime, IProcessorFacade facade)
    {
      // Sets the facade for the lifetime's span and resets it to null on termination.
      lifetime.TryBracket(() => myProcessorFacade.Value = facade, () => myProcessorFacade.Value = null);
    }
  }
}
