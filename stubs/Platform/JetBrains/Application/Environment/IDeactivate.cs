// Stand-in for the vendor platform's IDeactivate: on a zone activator, a zone it keeps inactive.
namespace JetBrains.Application.Environment
{
  public interface IDeactivate<out TZone>
  {
  }
}
