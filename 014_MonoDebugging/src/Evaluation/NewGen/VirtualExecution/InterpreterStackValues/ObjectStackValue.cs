using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues.Interfaces;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues
{
  /// <summary>
  /// An object the interpreted code made, or a value-type instance (boxed or not), with its
  /// instance fields. Fields not yet written read as their type's default. A boxed primitive or
  /// enum holds the value it boxes instead of fields.
  /// </summary>
  public class ObjectStackValue : IInterpreterStackValue
  {
    private readonly Dictionary<string, IInterpreterStackValue> myFields;

    public ObjectStackValue([NotNull] IMetadataClassType type, bool isBoxed) : this(type, isBoxed, new Dictionary<string, IInterpreterStackValue>(), null)
    {
    }

    private ObjectStackValue(IMetadataClassType type, bool isBoxed, Dictionary<string, IInterpreterStackValue> fields, IInterpreterStackValue boxedValue)
    {
      ClassType = type;
      IsBoxed = isBoxed;
      myFields = fields;
      BoxedValue = boxedValue;
    }

    [NotNull] public IMetadataClassType ClassType { get; }

    public IMetadataType Type => ClassType;

    /// <summary>Whether this is a value-type instance in a box (on the heap), not the instance itself.</summary>
    public bool IsBoxed { get; }

    /// <summary>The primitive or enum value a box holds; null for other objects.</summary>
    [CanBeNull] public IInterpreterStackValue BoxedValue { get; }

    /// <summary>The box of a value: of a primitive or enum value, or of a value-type instance (a copy of it).</summary>
    [NotNull]
    public static ObjectStackValue Box([NotNull] IInterpreterStackValue value) => value switch
    {
      ObjectStackValue instance => new ObjectStackValue(instance.ClassType, true, new Dictionary<string, IInterpreterStackValue>(instance.myFields), instance.BoxedValue),
      _ => new ObjectStackValue((IMetadataClassType)value.Type, true, new Dictionary<string, IInterpreterStackValue>(), value)
    };

    /// <summary>The value in the box: the boxed primitive, or a copy of the boxed instance that is not boxed.</summary>
    /// <param name="expectedType">The type <c>unbox</c> names, when known; the value keeps its own type.</param>
    [NotNull]
    public IInterpreterStackValue UnBox([CanBeNull] IMetadataType expectedType) =>
      BoxedValue ?? new ObjectStackValue(ClassType, false, new Dictionary<string, IInterpreterStackValue>(myFields), null);

    /// <summary>A copy with the same field values, as assigning a value-type instance copies it.</summary>
    [NotNull]
    public ObjectStackValue CopyValue() => new(ClassType, IsBoxed, new Dictionary<string, IInterpreterStackValue>(myFields), BoxedValue);

    [NotNull]
    public IInterpreterStackValue GetField([NotNull] FieldSpecification field) =>
      myFields.TryGetValue(KeyOf(field), out var value) ? value : field.Field.Type.SubstituteGenericArguments(field.OwnerType).CreateDefaultValue();

    public void SetField([NotNull] FieldSpecification field, [NotNull] IInterpreterStackValue value) => myFields[KeyOf(field)] = value;

    /// <summary>Value-type instances compare by their fields; other objects by identity.</summary>
    public bool IsEquals(IInterpreterStackValue other)
    {
      if (ReferenceEquals(this, other))
        return true;
      if (other is not ObjectStackValue instance || IsBoxed || instance.IsBoxed || !ClassType.IsValueType() || !ClassType.IsEqualTo(instance.ClassType))
        return false;
      if (BoxedValue != null)
        return BoxedValue.IsEquals(instance.BoxedValue);
      var keys = myFields.Keys.Union(instance.myFields.Keys);
      return keys.All(key => myFields.TryGetValue(key, out var mine) && instance.myFields.TryGetValue(key, out var theirs) && mine.IsEquals(theirs));
    }

    private static string KeyOf(FieldSpecification field) => field.Field.DeclaringType.FullyQualifiedName + "::" + field.Field.Name;

    public override string ToString() => (IsBoxed ? "boxed " : "") + ClassType.FullName;
  }
}
