// Stand-in for the vendor platform's PencilsManagerConfigurator: whether the highlighting filters'
// hints are shown in the editor.
namespace JetBrains.MelbeTra.Feature.Services.Pencils
{
  public abstract class PencilsManagerConfigurator
  {
    public abstract bool IsEnabled();
  }
}
