/*
 * Listeners notified when a protocol extension model is created, either at root level or per
 * solution. TModel is contravariant, so a listener for a base model also accepts derived models.
 */
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Backend.Features.ProtocolExtListeners
{
  public interface IRootProtocolExtListener<in TModel> : IProtocolExtListener
    where TModel : RdExtBase
  {
    void ExtensionCreated(Lifetime lifetime, TModel model);
  }

  public interface ISolutionProtocolExtListener<in TModel> : IProtocolExtListener
    where TModel : RdExtBase
  {
    void ExtensionCreated(Lifetime lifetime, ISolution solution, TModel model);
  }
}
