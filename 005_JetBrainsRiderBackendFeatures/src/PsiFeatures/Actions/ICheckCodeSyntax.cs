/*
 * Contract that checks a non-null string's code syntax in the context of a non-null PSI module.
 */
using JetBrains.Annotations;
using JetBrains.MelbeTra.Psi.Modules;

namespace JetBrains.Rider.Backend.Features.PsiFeatures.Actions
{
  public interface ICheckCodeSyntax
  {
    bool CheckCodeSyntax([NotNull] IPsiModule module, [NotNull] string format);
  }
}
