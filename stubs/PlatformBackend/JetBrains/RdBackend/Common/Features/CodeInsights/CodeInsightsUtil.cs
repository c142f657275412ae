// Stand-in for the vendor platform's CodeInsightsUtil: whether a declaration gets no code insights
// (one that is not valid, or declares no valid element).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.RdBackend.Common.Features.CodeInsights
{
  public static class CodeInsightsUtil
  {
    public static bool IsInvalidForInsights(this IDeclaration declaration) =>
      !declaration.IsValid() || declaration.DeclaredElement == null || !declaration.DeclaredElement.IsValid();
  }
}
