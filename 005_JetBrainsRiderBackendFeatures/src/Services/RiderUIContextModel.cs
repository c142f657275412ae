/*
 * Implements IUiContextModel by passing each BuildStamps request straight to the protocol
 * UiContextModel given at construction and returning its list of context pairs unchanged.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Services;
using JetBrains.Rider.Model.UiContext;

namespace JetBrains.Rider.Backend.Features.Services
{
  [ShellComponent]
  public class RiderUiContextModel : IUiContextModel
  {
    private readonly Model.UiContext.UiContextModel myUIContextModel;

    public RiderUiContextModel(Model.UiContext.UiContextModel uiContextModel)
    {
      myUIContextModel = uiContextModel;
    }

    public List<ContextPair> BuildStamps(ICollection<ContextKey> keys)
    {
      return myUIContextModel.BuildStamps(keys);
    }
  }
}
