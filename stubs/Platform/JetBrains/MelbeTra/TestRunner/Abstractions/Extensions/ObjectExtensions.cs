// Stand-in for the vendor platform's ObjectExtensions: checks of values of the test runner's abstractions.

namespace JetBrains.MelbeTra.TestRunner.Abstractions.Extensions
{
  public static class ObjectExtensions
  {
    /// <summary>The value, or an exception where it is null.</summary>
    public static T NotNull<T>(this T value, string message = null) where T : class =>
      value ?? throw new System.InvalidOperationException(message ?? typeof(T).Name + " is null");
  }
}
