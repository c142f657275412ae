// Stand-in for the vendor platform's base of the parameter information popup's view models: the
// editors' handlers it shows, by the id of their protocol models, the active signature, and whether
// the IDE installed its visual elements.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;

namespace JetBrains.MelbeTra.Feature.Services.ParameterInfo
{
  public abstract class ParameterInfoViewModelBase
  {
    protected ParameterInfoViewModelBase(LifetimeDefinition lifetimeDefinition, ParameterInfoContextsModel frontendBackendModel,
      ParameterInfoSettings settings)
    {
      LifetimeDefinition = lifetimeDefinition;
      FrontendBackendModel = frontendBackendModel;
      Settings = settings;
    }

    public LifetimeDefinition LifetimeDefinition { get; }
    public ParameterInfoContextsModel FrontendBackendModel { get; }
    public ParameterInfoSettings Settings { get; }
    public ParameterInfoContextModelPI ParameterInfoContextModelPI { get; } = new ParameterInfoContextModelPI();
    public IProperty<bool> VisualElementsInstalled { get; } = new Property<bool>("ParameterInfoViewModel.VisualElementsInstalled", false);
    public IProperty<int> ActiveSignature { get; } = new Property<int>("ParameterInfoViewModel.ActiveSignature", -1);
    public IViewableMap<int, EditorParameterInfoHandler> EditorParameterInfoHandlers { get; } = new ViewableMap<int, EditorParameterInfoHandler>();

    /// <summary>The popup was closed: it shows no handler any more.</summary>
    public void OnCloseHandler(object sender, EventArgs args) => VisualElementsInstalled.Value = false;
  }
}
