// Stand-in for the vendor platform's KeyPathComponents: a path of keys in a settings storage; the
// empty path is the storage's root.
namespace JetBrains.Application.Settings
{
  public class KeyPathComponents
  {
  }
}
