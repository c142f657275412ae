// Stand-in for the vendor platform's view model of the parameter information popup of one candidate.
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;

namespace JetBrains.MelbeTra.Feature.Services.ParameterInfo
{
  public class ParameterInfoViewModelWithOneCandidate : ParameterInfoViewModelBase
  {
    public ParameterInfoViewModelWithOneCandidate(LifetimeDefinition lifetimeDefinition, ParameterInfoContextsModel frontendBackendModel,
      ParameterInfoSettings settings) : base(lifetimeDefinition, frontendBackendModel, settings)
    {
    }
  }
}
