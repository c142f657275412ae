// Stand-in for the vendor platform's AssertionWithSensitiveData: an assertion whose message names
// values (such as paths) that reports keep apart from the message.
using JetBrains.Util;

namespace JetBrains.Diagnostics
{
  public static class AssertionWithSensitiveData
  {
    public static void Assert(bool condition, string message, params Pair<string, object>[] data)
    {
      if (condition) return;
      foreach (var pair in data) message = message.Replace("<" + pair.First + ">", pair.Second?.ToString());
      Assertion.Fail(message);
    }
  }
}
