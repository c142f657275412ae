// Stand-in for the vendor platform's AddRemove: the kind of a set event.
namespace JetBrains.Collections.Viewable
{
  public enum AddRemove
  {
    Add,
    Remove
  }
}
