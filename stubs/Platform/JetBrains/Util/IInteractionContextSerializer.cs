// Stand-in for the vendor platform's IInteractionContextSerializer: how an interaction context is written into settings and read back.
namespace JetBrains.Util
{
  public interface IInteractionContextSerializer
  {
  }
}
