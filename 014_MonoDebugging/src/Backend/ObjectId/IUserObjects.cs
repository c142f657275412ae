using JetBrains.Annotations;

namespace Mono.Debugging.Backend.ObjectId
{
  /// <summary>The objects and variables the user has given labels to in the session.</summary>
  public interface IUserObjects<TValue> where TValue : class
  {
    /// <summary>What the label names: an object's or a variable's reference; null when it names nothing.</summary>
    [CanBeNull] object GetObject([NotNull] string label);
  }
}
