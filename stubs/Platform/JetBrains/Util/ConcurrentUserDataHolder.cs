// Stand-in for the vendor platform's ConcurrentUserDataHolder: the base of objects that carry data
// other components attach to them.
namespace JetBrains.Util
{
  public class ConcurrentUserDataHolder
  {
  }
}
