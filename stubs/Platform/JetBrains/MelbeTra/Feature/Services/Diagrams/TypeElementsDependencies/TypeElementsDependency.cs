// Stand-in for the vendor platform's TypeElementsDependency: a dependency of one type on another, through the
// element of the source type (a field, a method, a constructor) where one goes through one.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.TypeElementsDependencies
{
  public abstract class TypeElementsDependency
  {
    protected TypeElementsDependency(ITypeElement sourceTypeElement, ITypeElement targetTypeElement, IDeclaredElement sourceDeclaredElement)
    {
      SourceTypeElement = sourceTypeElement;
      TargetTypeElement = targetTypeElement;
      SourceDeclaredElement = sourceDeclaredElement;
    }

    public abstract TypeElementDependencyType Type { get; }
    public ITypeElement SourceTypeElement { get; }
    public ITypeElement TargetTypeElement { get; }
    public IDeclaredElement SourceDeclaredElement { get; }
  }

  public class AggregationDependency : TypeElementsDependency
  {
    public AggregationDependency(ITypeElement source, ITypeElement target, IDeclaredElement member) : base(source, target, member) { }
    public override TypeElementDependencyType Type => TypeElementDependencyType.Aggregation;
  }

  public class ConstructorInjectionDependency : TypeElementsDependency
  {
    public ConstructorInjectionDependency(ITypeElement source, ITypeElement target, IDeclaredElement constructor) : base(source, target, constructor) { }
    public override TypeElementDependencyType Type => TypeElementDependencyType.Injection;
  }

  public class InheritanceTypeDependency : TypeElementsDependency
  {
    public InheritanceTypeDependency(ITypeElement source, ITypeElement target, bool isImmediate) : base(source, target, null) => IsImmediate = isImmediate;
    public override TypeElementDependencyType Type => TypeElementDependencyType.Inheritance;
    /// <summary>Whether the source names the target among its own base types, not through another.</summary>
    public bool IsImmediate { get; }
  }

  public class ReturnTypeDependency : TypeElementsDependency
  {
    public ReturnTypeDependency(ITypeElement source, ITypeElement target, ITypeMember member) : base(source, target, member) => TypeMembers.Add(member);
    public override TypeElementDependencyType Type => TypeElementDependencyType.ReturnType;
    /// <summary>The members of the source that return the target.</summary>
    public System.Collections.Generic.List<ITypeMember> TypeMembers { get; } = new System.Collections.Generic.List<ITypeMember>();
  }

  public class UsagesDependency : TypeElementsDependency
  {
    public UsagesDependency(ITypeElement source, ITypeElement target) : base(source, target, null) { }
    public override TypeElementDependencyType Type => TypeElementDependencyType.Usages;
    /// <summary>The uses of the target in the code of the source.</summary>
    public System.Collections.Generic.List<JetBrains.MelbeTra.Feature.Services.Occurrences.ReferenceOccurrence> Usages { get; } =
      new System.Collections.Generic.List<JetBrains.MelbeTra.Feature.Services.Occurrences.ReferenceOccurrence>();
  }
}
