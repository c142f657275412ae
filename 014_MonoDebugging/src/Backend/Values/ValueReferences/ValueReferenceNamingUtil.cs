namespace Mono.Debugging.Backend.Values.ValueReferences
{
  /// <summary>The names the debugger gives to the values that have none of their own.</summary>
  public static class ValueReferenceNamingUtil
  {
    public static string GetThisName() => "this";

    public static string GetActiveExceptionName() => "$exception";
  }
}
