// Stand-in for the vendor platform's Assertion: throws when a condition the code relies on does
// not hold.
using System;

namespace JetBrains.Diagnostics
{
  public static class Assertion
  {
    public static void Assert(bool condition, string message)
    {
      if (!condition) throw new AssertionException(message);
    }

    public static void Assert(bool condition, string format, params object[] args)
    {
      if (!condition) throw new AssertionException(string.Format(format, args));
    }

    public static void Assert(bool condition) => Assert(condition, "Assertion failed");

    public static void Fail(string message) => throw new AssertionException(message);
    public static void Fail(string format, params object[] args) => throw new AssertionException(string.Format(format, args));

    public static T NotNull<T>(this T value, string message = null) where T : class
    {
      if (value == null) throw new AssertionException(message ?? "Value is null");
      return value;
    }

    /// <summary>The value; a null one fails with the message made of the format and its arguments.</summary>
    public static T NotNull<T>(this T value, string format, params object[] args) where T : class =>
      value ?? throw new AssertionException(string.Format(format, args));

    /// <summary>The value; a null one fails with the message.</summary>
    public static T AssertNotNull<T>(this T value, string message = null) where T : class => NotNull(value, message);

    public static T NotNull<T>(this T? value, string message = null) where T : struct =>
      value ?? throw new AssertionException(message ?? "Value is null");

    public static void AssertNotNull<T>(T? value, string message = null) where T : struct => NotNull(value, message);

    public sealed class AssertionException : Exception
    {
      public AssertionException(string message) : base(message) { }
    }
  }
}
