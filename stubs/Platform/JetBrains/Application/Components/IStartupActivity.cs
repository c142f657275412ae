// Stand-in for the vendor platform's IStartupActivity: a component whose constructor is work to do
// at start-up.
namespace JetBrains.Application.Components
{
  public interface IStartupActivity
  {
  }
}
