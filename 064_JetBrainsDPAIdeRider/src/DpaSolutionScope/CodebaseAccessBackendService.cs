/*
 * Answers the protocol's GetSource request with the source text of a profiled method. It resolves
 * the method through the declarations cache from its namespace-and-type, name and ETW signature,
 * then joins the text of its declarations.
 */
using System.Text;
using BeatyBit.Armature;
using DPA.Core.Model;
using DPA.Core.Processing.Impl;
using DPA.Monitoring.Services;
using JetBrains.Annotations;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Resources.Shell;
using DPA.Core.Util;

namespace JetBrains.DPA.Ide.Rider.DpaSolutionScope;

[UsedImplicitly]
public class CodebaseAccessBackendService
{
    public CodebaseAccessBackendService(Lifetime lifetime, DpaProtocolSolution solution, MethodDeclarationsCache methodDeclarationsCache)
    {
        solution.GetSource.Set((lt, parameters) =>
        {
            // The lookup runs inside a read action tied to the service lifetime rather than the
            // per-call lifetime lt.
            return ShellLifetimes.StartReadActionAsync(lifetime, () =>
            {
                using var cookie = CompilationContextCookie.GetOrCreate(UniversalModuleReferenceContext.Instance);
                if (!methodDeclarationsCache.TryGetDeclaredElement(new MethodNameParts(parameters.NamespaceAndType,
                        parameters.Name, parameters.EtwSignature), out var declaredElement))
                {
                    // A method that cannot be resolved yields an empty string instead of an error.
                    return string.Empty;
                }

                var code = new StringBuilder();
                // When there are several declarations, their texts are joined back to back with no
                // separator.
                foreach (var declaration in declaredElement.GetDeclarations())
                {
                    code.Append(declaration.GetText());
                }

                return code.ToString();
            });
        });
    }
}
