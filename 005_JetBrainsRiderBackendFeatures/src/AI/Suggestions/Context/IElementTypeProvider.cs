/*
 * Per-language contract that classifies a non-null declared element as an ElementType.
 */
using JetBrains.Annotations;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.AI.Suggestions.Context
{
  public interface IElementTypeProvider
  {
    public ElementType GetElementType([NotNull] IDeclaredElement declaredElement);
  }
}
