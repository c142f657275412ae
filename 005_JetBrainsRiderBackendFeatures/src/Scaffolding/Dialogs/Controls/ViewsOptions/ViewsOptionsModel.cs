/*
 * Holds the two view options as observable bool properties. Each property is named after itself
 * and starts from the value passed to the constructor.
 */
using JetBrains.DataFlow;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.ViewsOptions
{
  public class ViewsOptionsModel
  {
    public IProperty<bool> GenerateViews { get; }
    public IProperty<bool> ReferenceScriptLibraries { get; }

    public ViewsOptionsModel(bool generateViews, bool referenceScriptLibraries)
    {
      GenerateViews = new Property<bool>(nameof(GenerateViews), generateViews);
      ReferenceScriptLibraries = new Property<bool>(nameof(ReferenceScriptLibraries), referenceScriptLibraries);
    }
  }
}
