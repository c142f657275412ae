// Stand-in for the vendor platform's PredefinedType: the names of the types that the languages know.
namespace JetBrains.MelbeTra.Psi
{
  public static class PredefinedType
  {
    /// <summary>The prefix of the full names of the value tuples ("System.ValueTuple`2").</summary>
    public const string VALUETUPLE_FQN_STRING_PREFIX = "System.ValueTuple";
    public const string TYPE_FQN = "System.Type";
  }
}
