// Stand-in for the vendor platform's BindToContextFlags: how a settings store is bound to a context.
namespace JetBrains.Application.Settings
{
  public enum BindToContextFlags
  {
    Normal
  }
}
