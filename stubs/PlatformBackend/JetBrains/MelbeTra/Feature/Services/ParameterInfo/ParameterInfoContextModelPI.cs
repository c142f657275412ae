// Stand-in for the vendor platform's access to the parameter information's protocol models: the
// models that the IDE added for its editors, by id.
using JetBrains.Collections.Viewable;
using JetBrains.Rider.Model;

namespace JetBrains.MelbeTra.Feature.Services.ParameterInfo
{
  public class ParameterInfoContextModelPI
  {
    public IReadonlyProperty<IViewableMap<int, ParameterInfoContextModel>> GetModels(IViewableMap<int, ParameterInfoContextModel> clientModels) =>
      new ViewableProperty<IViewableMap<int, ParameterInfoContextModel>>(clientModels);
  }
}
