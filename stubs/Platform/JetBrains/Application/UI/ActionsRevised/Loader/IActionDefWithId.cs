// Stand-in for the vendor platform's IActionDefWithId: the definition of an action, by its id.
namespace JetBrains.Application.UI.ActionsRevised.Loader
{
  public interface IActionDefWithId
  {
    string ActionId { get; }
    string Text { get; }

    /// <summary>The class of the action's icon (a compiled icon class), or null.</summary>
    JetBrains.Application.Catalogs.PartCatalogType? IconType { get; }
  }
}
