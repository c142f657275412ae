// Stand-in for the vendor platform's helpers of IInteractionContext.
namespace JetBrains.Util
{
  public static class InteractionContextEx
  {
    /// <summary>Whether the context is this machine's.</summary>
    public static bool IsLocal(this IInteractionContext context) => ReferenceEquals(context, InteractionContext.Local);
  }
}
