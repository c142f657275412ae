/*
 * Keeps a highlighter-registration protocol model alive for one bound lifetime: Bind creates it
 * and the lifetime's termination drops it.
 */
using JetBrains.Application.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd;
using JetBrains.Rider.Model.HighlighterRegistration;
using JetBrains.RiderFlow.Product;

namespace JetBrains.RiderFlow.BackendHost
{
  [SolutionComponent]
  public class HighlighterRegistrationHostModelBinder : IRiderFlowModelBinder
  {
    private HighlighterRegistrationHostModel? myModel;

    public T? GetModel<T>()
      where T : class
    {
      // Null before Bind, after the lifetime terminates, or when the model isn't a T.
      return myModel as T;
    }

    public void Bind(Lifetime lifetime, IProtocol protocol)
    {
      myModel = new HighlighterRegistrationHostModel(lifetime, protocol);
      lifetime.OnTermination(() => { myModel = null; });
    }
  }
}
