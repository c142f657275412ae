// Stand-in for the vendor platform's IActionDefWithId: the definition of an action, by its id.
namespace JetBrains.Application.UI.ActionsRevised.Loader
{
  public interface IActionDefWithId
  {
    string ActionId { get; }
  }
}
