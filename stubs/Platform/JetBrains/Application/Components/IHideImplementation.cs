// Stand-in for the vendor platform's IHideImplementation: a component that replaces the component
// type T, which is then not created.
namespace JetBrains.Application.Components
{
  public interface IHideImplementation<out T>
  {
  }
}
