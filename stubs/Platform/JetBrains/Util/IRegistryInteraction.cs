// Stand-in for the vendor platform's IRegistryInteraction: the registry of an interaction context.
namespace JetBrains.Util
{
  public interface IRegistryInteraction
  {
  }
}
