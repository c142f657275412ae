/*
 * Contract giving a fully qualified name for a declared element.
 */
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.Goto
{
    public interface IGotoHostFqnPerLanguageProvider
    {
        string GetFqn(IDeclaredElement declaredElement);
    }
}
