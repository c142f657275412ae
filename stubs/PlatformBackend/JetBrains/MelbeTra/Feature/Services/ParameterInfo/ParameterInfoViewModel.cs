// Stand-in for the vendor platform's view model of the parameter information popup.
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;

namespace JetBrains.MelbeTra.Feature.Services.ParameterInfo
{
  public class ParameterInfoViewModel : ParameterInfoViewModelBase
  {
    public ParameterInfoViewModel(LifetimeDefinition lifetimeDefinition, ParameterInfoContextsModel frontendBackendModel,
      ParameterInfoSettings settings) : base(lifetimeDefinition, frontendBackendModel, settings)
    {
    }
  }
}
