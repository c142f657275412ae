// Stand-in for the vendor platform's helpers of context actions on code elements.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Intentions.Util
{
  public static class DeclaredElementUtil
  {
    /// <summary>The element's kind as a user reads it ("class", "method").</summary>
    public static string GetPresentableKind(this IDeclaredElement element) => element.GetElementType().PresentableName;
  }
}
