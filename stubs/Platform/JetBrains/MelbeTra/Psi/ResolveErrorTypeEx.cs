// Stand-in for the vendor platform's judgement of how a reference resolved.
namespace JetBrains.MelbeTra.Psi
{
  public static class ResolveErrorTypeEx
  {
    extension(JetBrains.MelbeTra.Psi.Resolve.ResolveErrorType errorType)
    {
      /// <summary>Whether the reference resolved well enough to use (resolved, or dynamic).</summary>
      public bool IsAcceptable => errorType is JetBrains.MelbeTra.Psi.Resolve.ResolveErrorType.OK or JetBrains.MelbeTra.Psi.Resolve.ResolveErrorType.DYNAMIC;
    }
  }
}
