// Stand-in for the vendor platform's Interaction helpers: whether the product supports remote
// environments. Here it does: an interaction context of another machine reaches that machine
// through the IDE's protocol.
namespace JetBrains.Application.Environment.Helpers
{
  public static class Interaction
  {
    public static bool RemoteEnvSupportEnabled() => true;
  }
}
