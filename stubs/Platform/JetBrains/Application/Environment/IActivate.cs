// Stand-in for the vendor platform's IActivate: on a zone activator, a zone it activates.
namespace JetBrains.Application.Environment
{
  public interface IActivate<out TZone>
  {
  }
}
