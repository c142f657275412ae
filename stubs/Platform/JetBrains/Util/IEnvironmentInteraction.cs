// Stand-in for the vendor platform's IEnvironmentInteraction: the environment variables and special folders of an interaction context.
namespace JetBrains.Util
{
  public interface IEnvironmentInteraction
  {
  }
}
