/*
 * A call-tree node with identifiers, a method name, own and total payload in the units given by
 * PayloadUnits, a percentage, and flags for system code and recursion. Its child list may be null,
 * and whether it has children is reported by a separate HasChildren flag.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace JetBrains.DotTrace.Sdk
{
    public interface ITreeNode
    {
        ulong Id { get; }
        ulong Fuid { get; }
        MethodFqn Fqn { get; }
        long OwnPayload { get; }
        long TotalPayload { get; }
        PayloadUnits PayloadUnits { get; }
        int Percentage { get; }
        bool IsSystem { get; }
        bool IsRecursive { get; }
        [CanBeNull] IReadOnlyList<ITreeNode> Children { get; }
        bool HasChildren { get; }
        bool IsRecursiveFolded { get; }
    }
}
