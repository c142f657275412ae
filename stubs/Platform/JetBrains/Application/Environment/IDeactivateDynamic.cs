// Stand-in for the vendor platform's IDeactivateDynamic: on a zone activator, a zone it keeps
// inactive when IsDeactivateActive answers true.
namespace JetBrains.Application.Environment
{
  public interface IDeactivateDynamic<out TZone>
  {
    bool IsDeactivateActive();
  }
}
