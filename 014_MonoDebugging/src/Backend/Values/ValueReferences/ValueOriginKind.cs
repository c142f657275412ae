namespace Mono.Debugging.Backend.Values.ValueReferences
{
  /// <summary>Where a value comes from.</summary>
  public enum ValueOriginKind
  {
    Other,
    This,
    Argument,
    LocalVariable,
    Field,
    Property,
    ArrayElement,
    ExceptionObject,
    ReturnValue,
    TypeVariable,
    TypeVariableGroup
  }
}
