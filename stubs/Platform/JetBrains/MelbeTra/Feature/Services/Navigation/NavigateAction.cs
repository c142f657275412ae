// Stand-in for the vendor platform's NavigateAction: whether a navigation to a file opens it even when it is open.

namespace JetBrains.MelbeTra.Feature.Services.Navigation
{
  public enum NavigateAction
  {
    NavigateIfNotOpened,
    NavigateAlways
  }
}
