// Stand-in for the vendor platform's IActionDefWithIdDescriptor: an action's definition, by its id.
namespace JetBrains.Application.UI.ActionsRevised.Loader
{
  public interface IActionDefWithIdDescriptor
  {
    string ActionId { get; }
  }
}
