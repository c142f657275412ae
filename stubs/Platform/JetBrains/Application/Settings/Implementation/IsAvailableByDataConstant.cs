// Stand-in for the vendor platform's IsAvailableByDataConstant: a settings layer that takes part in
// reading the settings where the context holds a certain object (such as a project).
namespace JetBrains.Application.Settings.Implementation
{
  public sealed class IsAvailableByDataConstant<T> : IIsAvailable
  {
    public IsAvailableByDataConstant(T value) { Value = value; }

    public T Value { get; }
  }
}
