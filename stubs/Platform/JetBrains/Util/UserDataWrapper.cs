// Stand-in for the vendor platform's UserDataWrapper: a value handed along as something's user data.
namespace JetBrains.Util
{
  public sealed class UserDataWrapper
  {
    public UserDataWrapper(object value) { Value = value; }

    public object Value { get; }
  }
}
