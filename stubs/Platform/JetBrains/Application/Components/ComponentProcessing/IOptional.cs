// Stand-in for the vendor platform's IOptional: a component that may not exist.
namespace JetBrains.Application.Components.ComponentProcessing
{
  public interface IOptional<out T> where T : class
  {
    T CanBeNull { get; }
    bool HasValue { get; }
  }
}
