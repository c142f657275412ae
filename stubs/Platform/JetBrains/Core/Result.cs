// Stand-in for the vendor platform's Result: the outcome of a computation, either its value or the
// exception (or message) it failed with.
using System;

namespace JetBrains.Core
{
  public readonly struct Result<T>
  {
    private readonly T myValue;

    internal Result(T value, Exception exception)
    {
      myValue = value;
      Exception = exception;
    }

    public T Value => myValue;
    public Exception Exception { get; }
    public bool Succeed => Exception == null;
    public string FailMessage => Exception?.Message;

    /// <summary>The value, or the exception the computation failed with, thrown again.</summary>
    public T Unwrap()
    {
      if (Exception != null) throw Exception;
      return myValue;
    }

    public static implicit operator Result<T>(Result<Nothing> failure) => new Result<T>(default, failure.Exception);

    public override string ToString() => Succeed ? $"Success: {myValue}" : $"Fail: {Exception.Message}";
  }

  public static class Result
  {
    public static Result<T> Success<T>(T value) => new Result<T>(value, null);
    public static Result<Nothing> Fail(Exception exception) => new Result<Nothing>(default, exception ?? throw new ArgumentNullException(nameof(exception)));
    public static Result<Nothing> Fail(string message) => Fail(new Exception(message));
  }
}
