// Stand-in for the vendor platform's BackendMode: whether the backend runs in its lightweight
// mode (without its full features); the host sets it.
namespace JetBrains.Application
{
  public static class BackendMode
  {
    public static bool IsLightweight { get; set; }
  }
}
