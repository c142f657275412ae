// Stand-in for the vendor platform's AddUpdateRemove: the kind of a map or list event.
namespace JetBrains.Collections.Viewable
{
  public enum AddUpdateRemove
  {
    Add,
    Update,
    Remove
  }
}
