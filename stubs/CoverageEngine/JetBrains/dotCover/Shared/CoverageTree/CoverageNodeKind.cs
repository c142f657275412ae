// Stand-in for the coverage core's kinds of node of a coverage tree (a solution, a project, an
// assembly, a type, a member, ...): one instance per kind, named as it is declared.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace JetBrains.dotCover.Shared.CoverageTree
{
  public sealed class CoverageNodeKind
  {
    private readonly string myName;

    private CoverageNodeKind(string name) { myName = name; }

    public static readonly CoverageNodeKind Root = new CoverageNodeKind(nameof(Root));
    public static readonly CoverageNodeKind SolutionRoot = new CoverageNodeKind(nameof(SolutionRoot));
    public static readonly CoverageNodeKind SolutionFolder = new CoverageNodeKind(nameof(SolutionFolder));
    public static readonly CoverageNodeKind Project = new CoverageNodeKind(nameof(Project));
    public static readonly CoverageNodeKind Assembly = new CoverageNodeKind(nameof(Assembly));
    public static readonly CoverageNodeKind Namespace = new CoverageNodeKind(nameof(Namespace));
    public static readonly CoverageNodeKind Class = new CoverageNodeKind(nameof(Class));
    public static readonly CoverageNodeKind Record = new CoverageNodeKind(nameof(Record));
    public static readonly CoverageNodeKind Interface = new CoverageNodeKind(nameof(Interface));
    public static readonly CoverageNodeKind Method = new CoverageNodeKind(nameof(Method));
    public static readonly CoverageNodeKind LocalFunction = new CoverageNodeKind(nameof(LocalFunction));
    public static readonly CoverageNodeKind Property = new CoverageNodeKind(nameof(Property));
    public static readonly CoverageNodeKind AutoProperty = new CoverageNodeKind(nameof(AutoProperty));
    public static readonly CoverageNodeKind PropertyGetter = new CoverageNodeKind(nameof(PropertyGetter));
    public static readonly CoverageNodeKind PropertySetter = new CoverageNodeKind(nameof(PropertySetter));
    public static readonly CoverageNodeKind PropertyInitOnlySetter = new CoverageNodeKind(nameof(PropertyInitOnlySetter));
    public static readonly CoverageNodeKind Event = new CoverageNodeKind(nameof(Event));
    public static readonly CoverageNodeKind EventAdder = new CoverageNodeKind(nameof(EventAdder));
    public static readonly CoverageNodeKind EventRemover = new CoverageNodeKind(nameof(EventRemover));
    public static readonly CoverageNodeKind EventRaiser = new CoverageNodeKind(nameof(EventRaiser));
    public static readonly CoverageNodeKind Indexer = new CoverageNodeKind(nameof(Indexer));
    public static readonly CoverageNodeKind Constructor = new CoverageNodeKind(nameof(Constructor));
    public static readonly CoverageNodeKind AnonymousMethod = new CoverageNodeKind(nameof(AnonymousMethod));
    public static readonly CoverageNodeKind OwnCoverage = new CoverageNodeKind(nameof(OwnCoverage));
    public static readonly CoverageNodeKind ExtensionMethod = new CoverageNodeKind(nameof(ExtensionMethod));
    public static readonly CoverageNodeKind InternalCompiledMethod = new CoverageNodeKind(nameof(InternalCompiledMethod));
    public static readonly CoverageNodeKind UnresolvedStateMachineMethod = new CoverageNodeKind(nameof(UnresolvedStateMachineMethod));

    /// <summary>The names of all kinds.</summary>
    public static IReadOnlyList<string> CollectAllNames() =>
      typeof(CoverageNodeKind).GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => f.Name).ToList();

    public override string ToString() => myName;
  }
}
