/*
 * Defines the options for a timeline event query and the method name type used by tree nodes.
 * TimelineEventQuery defaults to up to 100 events grouped by key into at most 20 groups. MethodFqn
 * keeps the namespace, type, method and assembly parts and joins the first three with dots to form
 * its string form.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Common.Util;
using JetBrains.Common.Util.Events;
using JetBrains.Common.Util.Metadata;
using JetBrains.DotTrace.Sdk.SnapshotScope;
using JetBrains.DotTrace.Sdk.SnapshotScope.Filters;
using JetBrains.Util;
// MelbeTra disable once CheckNamespace

namespace JetBrains.DotTrace.Sdk;

public class TimelineEventQuery
{
  [CanBeNull]
  public IReadOnlyList<string> EventTypes { get; init; }
  public int MaxEvents { get; init; } = 100;
  public bool GroupByKey { get; init; } = true;
  public int MaxGroups { get; init; } = 20;
}

public readonly struct MethodFqn
{
  /// <summary>
  /// Stands in for a tree root with no real method. Its full name is "Synthetic Root.Synthetic
  /// Root.Synthetic Root".
  /// </summary>
  public static readonly MethodFqn SyntheticRoot = new("Synthetic Root", "Synthetic Root", "Synthetic Root", "Unknown");
  private readonly string AssemblyInfo;
  public MethodFqn(string @namespace, string typeName, string methodName, string assemblyInfo)
  {
    Namespace = @namespace;
    TypeName = typeName;
    MethodName = methodName;
    AssemblyInfo = assemblyInfo;
  }
  public string Namespace { get; }
  public string TypeName { get; }
  public string MethodName { get; }
  /// <summary>
  /// Exposes the private AssemblyInfo field read-only.
  /// </summary>
  public string AssemblyName => AssemblyInfo;
  public override string ToString() => FullName;
  public string FullName
  {
    get
    {
      var sb = new System.Text.StringBuilder();
      // Empty parts are skipped along with their dot. For example, namespace A.B, type C and
      // method M give "A.B.C.M", and with an empty namespace they give "C.M".
      if (Namespace.IsNotEmpty())
        sb.Append(Namespace + ".");
      if (TypeName.IsNotEmpty())
        sb.Append(TypeName + ".");
      // The method name is always appended, even when empty.
      sb.Append(MethodName);
      return sb.ToString();
    }
  }
}
