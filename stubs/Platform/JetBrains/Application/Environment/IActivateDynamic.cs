// Stand-in for the vendor platform's IActivateDynamic: on a zone activator, a zone it activates
// when ActivatorEnabled answers true.
namespace JetBrains.Application.Environment
{
  public interface IActivateDynamic<out TZone>
  {
    bool ActivatorEnabled();
  }
}
