// Stand-in for the vendor platform's IPlatformApi: native services of an interaction context.
namespace JetBrains.Util.Platforms
{
  public interface IPlatformApi
  {
  }
}
