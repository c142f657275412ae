// Stand-in for the vendor platform's ITunnelsInteraction: port forwarding to an interaction context.
namespace JetBrains.Util.Tunnels
{
  public interface ITunnelsInteraction
  {
  }
}
