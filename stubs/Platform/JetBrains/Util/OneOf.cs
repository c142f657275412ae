// Stand-in for the vendor platform's OneOf: a result that holds either a value (success) or a
// failure, made from either by an implicit conversion.
namespace JetBrains.Util
{
  public readonly struct OneOf<TSuccess, TFailure>
  {
    private readonly TSuccess mySuccess;
    private readonly TFailure myFailure;

    private OneOf(TSuccess success, TFailure failure, bool isSuccess)
    {
      mySuccess = success;
      myFailure = failure;
      IsSuccess = isSuccess;
    }

    public bool IsSuccess { get; }

    public bool IfSuccess(out TSuccess success)
    {
      success = mySuccess;
      return IsSuccess;
    }

    public static implicit operator OneOf<TSuccess, TFailure>(TSuccess success) => new(success, default, true);
    public static implicit operator OneOf<TSuccess, TFailure>(TFailure failure) => new(default, failure, false);

    public override string ToString() => IsSuccess ? $"{mySuccess}" : $"Failure: {myFailure}";
  }
}
