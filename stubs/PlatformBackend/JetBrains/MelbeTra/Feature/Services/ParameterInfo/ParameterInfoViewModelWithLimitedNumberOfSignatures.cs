// Stand-in for the vendor platform's view model of the parameter information popup that shows a
// limited number of signatures.
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;

namespace JetBrains.MelbeTra.Feature.Services.ParameterInfo
{
  public class ParameterInfoViewModelWithLimitedNumberOfSignatures : ParameterInfoViewModelBase
  {
    public ParameterInfoViewModelWithLimitedNumberOfSignatures(LifetimeDefinition lifetimeDefinition,
      ParameterInfoContextsModel frontendBackendModel, ParameterInfoSettings settings, int maxCandidates)
      : base(lifetimeDefinition, frontendBackendModel, settings)
    {
      MaxCandidates = maxCandidates;
    }

    public int MaxCandidates { get; }
  }
}
