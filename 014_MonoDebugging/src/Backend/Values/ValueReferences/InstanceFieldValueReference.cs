/*
 * References an instance field of one object. Reads and writes go to the owning object role's
 * field accessors, and the role factory turns the reference into a role. The owner also supplies
 * this reference's parent in the debugger's tree and the frame the value came from. A derived
 * reference keeps the same field but shows it under the name of a primary constructor parameter,
 * made by CreatePrimaryCtorValueReference.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Commons.Values.ValueRoles;
using Mono.Debugging.Evaluation;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueReferences
{
  /// <summary>An instance field of an object, read and written through the object's role.</summary>
  public class InstanceFieldValueReference<TValue> : IFieldValueReference<TValue>, IMetadataEntityValueReference where TValue : class
  {
    private readonly ObjectValueRoleBase<TValue> myOwner;
    private readonly IValueRoleFactory<TValue> myRoleFactory;

    public InstanceFieldValueReference([NotNull] ObjectValueRoleBase<TValue> owner, [NotNull] IMetadataFieldLite field, [NotNull] IValueRoleFactory<TValue> roleFactory)
    {
      myOwner = owner;
      Field = field;
      myRoleFactory = roleFactory;
    }

    public IMetadataFieldLite Field { get; }
    public IMetadataEntityLite Entity => Field;
    public IDebuggerHierarchyObject Parent => myOwner.ValueReference;
    public IMetadataTypeLite DeclaredType => Field.Type;
    public virtual string DefaultName => Field.Name;
    public ValueOriginKind OriginKind => ValueOriginKind.Other;
    public ValueFlags DefaultFlags => ValueFlags.None;
    public IStackFrame OriginatingFrame => myOwner.ValueReference.OriginatingFrame;
    /// <summary>
    /// Only literal fields are refused; any other field counts as writeable here.
    /// </summary>
    public bool IsWriteable => !Field.IsLiteral;

    public IValueRole GetPrimaryRole(IValueFetchOptions options) => myRoleFactory.GetPrimaryRole(this, options);

    /// <summary>
    /// The fetch options are not used, and the field is read from the owner on every call.
    /// </summary>
    public TValue GetValue(IValueFetchOptions options) => myOwner.GetFieldValue(Field);

    public void SetValue(TValue value, IValueFetchOptions options) => myOwner.SetFieldValue(Field, value);

    /// <summary>The same field, named as the primary constructor's parameter it holds.</summary>
    [NotNull]
    public PrimaryCtorFieldValueReference<TValue> CreatePrimaryCtorValueReference() =>
      new(myOwner, Field, myRoleFactory, DotNetCompilerNamingUtil.TryExtractPrimaryCtorFieldName(Field.Name, out var name) ? name : Field.Name);
  }

  /// <summary>The field the compiler keeps a primary constructor's parameter in, shown under the parameter's name.</summary>
  public class PrimaryCtorFieldValueReference<TValue> : InstanceFieldValueReference<TValue>, IIgnoreDotnetCompilerVisibilityAttributes where TValue : class
  {
    private readonly string myName;

    public PrimaryCtorFieldValueReference([NotNull] ObjectValueRoleBase<TValue> owner, [NotNull] IMetadataFieldLite field,
      [NotNull] IValueRoleFactory<TValue> roleFactory, [NotNull] string name) : base(owner, field, roleFactory)
    {
      myName = name;
    }

    /// <summary>
    /// Returns the name given at construction. CreatePrimaryCtorValueReference passes the parameter
    /// name it extracts from the field name, or the field's own name when extraction fails.
    /// </summary>
    public override string DefaultName => myName;
  }
}
