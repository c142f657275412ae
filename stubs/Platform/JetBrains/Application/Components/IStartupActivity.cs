// Stand-in for the vendor platform's IStartupActivity (in the namespace of the components, which its users import): a component whose constructor is work to do
// at start-up.
namespace JetBrains.Application.Components
{
  public interface IStartupActivity
  {
  }
}
