/*
 * Defines the immutable call-tree node returned by the SDK, along with helper extensions and the
 * default request timeouts. TreeNode stores a node's payloads, flags and optional child list as
 * passed in, and converts only the share value to a whole-number percentage.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Events;
using JetBrains.Common.Util.Metadata;
// MelbeTra disable once CheckNamespace

namespace JetBrains.DotTrace.Sdk.SnapshotScope;

public static class Extension
{
  public static FunctionUID ToUid(this FunctionUIDm functionUIDm)
  {
    return FunctionUID.Create(functionUIDm.AsUlong());
  }
  
  public static IDataProvider<T> FilterIntermediateUpdates<T>(this IDataProvider<T> source, IAttributedInputs inputs)
  {
    // Combines the source with inputs.CombinedInputs and keeps only the source value, then skips
    // intermediate updates.
    return source.Combine(inputs.CombinedInputs, (p, _) => p).SkipIntermediateUpdate();
  }
}

internal static class SdkDefaults
{
  /// <summary>
  /// One minute, used by OpenProfile's GetFirstValidResult.
  /// </summary>
  public static readonly TimeSpan DefaultDataPipesRequestTimeout = TimeSpan.FromMinutes(1);
  /// <summary>
  /// Three minutes, for tree requests.
  /// </summary>
  public static readonly TimeSpan DefaultTreeRequestTimeout = TimeSpan.FromMinutes(3);
}

public readonly struct TreeNode : ITreeNode
{
  public ulong Id { get; }
  public ulong Fuid { get; }
  public MethodFqn Fqn { get; }
  public long OwnPayload { get; }
  public long TotalPayload { get; }
  public PayloadUnits PayloadUnits { get; }
  public int Percentage { get; }
  public bool IsSystem { get; }
  public bool IsRecursive { get; }
  public bool IsRecursiveFolded { get; }
  public bool HasChildren { get; }
  [CanBeNull]
  public IReadOnlyList<ITreeNode> Children { get; }

  public TreeNode(ulong id, ulong fuid, MethodFqn methodFqn, long totalPayload, long ownPayload, PayloadUnits payloadUnits, [CanBeNull] IReadOnlyList<ITreeNode> children, double percents, bool isSystem, bool isRecursiveFoldable, bool isRecursiveFolded, bool isExpandable)
  {
    Id = id;
    Fuid = fuid;
    Fqn = methodFqn;
    TotalPayload = totalPayload; 
    OwnPayload = ownPayload;
    // percents is a fraction. For example, 0.1234 gives 12.34 and rounds to 12. Math.Round rounds
    // halves to even, so 0.125 gives 12.5 and rounds to 12.
    Percentage = (int)System.Math.Round(percents * 100);
    IsSystem = isSystem; 
    // IsRecursive takes the isRecursiveFoldable argument, and HasChildren takes isExpandable.
    IsRecursive = isRecursiveFoldable;
    IsRecursiveFolded = isRecursiveFolded;
    HasChildren = isExpandable;
    Children = children;
    PayloadUnits = payloadUnits;
  }
  public override string ToString()
  {
    return $"{Fqn}: OwnPayload={OwnPayload}, TotalPayload={TotalPayload}, Percentage={Percentage}";
  }
}
