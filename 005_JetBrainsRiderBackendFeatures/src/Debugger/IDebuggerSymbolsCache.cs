/*
 * Cache contract mapping an assembly file to its PDB path, looked up by PDB signature.
 * GetPathToPdb may return null, and at least one implementation is demanded.
 */
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Annotations;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Debugger;

[DerivedComponentsInstantiationRequirement(InstantiationRequirement.DemandAtLeastOne)]
public interface IDebuggerSymbolsCache
{
    void Add([NotNull] FileSystemPath assemblyFile, [NotNull] FileSystemPath pdbPath);

    [CanBeNull]
    FileSystemPath GetPathToPdb([NotNull] FileSystemPath assemblyFile, [NotNull] string pdbSignature);
}
