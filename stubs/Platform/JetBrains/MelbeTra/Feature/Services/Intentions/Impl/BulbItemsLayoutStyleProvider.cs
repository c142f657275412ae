// Stand-in for the vendor platform's BulbItemsLayoutStyleProvider: whether the menu of the actions at the caret has the modern layout.
namespace JetBrains.MelbeTra.Feature.Services.Intentions.Impl
{
  public abstract class BulbItemsLayoutStyleProvider
  {
    public abstract bool UseModernLayout { get; }
  }
}
