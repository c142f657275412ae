using Mono.Debugging.Backend.Values.ValueReferences;

namespace Mono.Debugging.Backend.ObjectId
{
  /// <summary>A variable the user has given a label to, read again wherever the label is used.</summary>
  public interface IUserVariableReference<TValue> : IValueReference<TValue> where TValue : class
  {
  }
}
