/*
 * Tags each value reference with the kind of source it came from; Other covers every unlisted
 * source.
 */
namespace Mono.Debugging.Backend.Values.ValueReferences
{
  /// <summary>Where a value comes from.</summary>
  public enum ValueOriginKind
  {
    Other,
    This,
    ThisArgument,
    Argument,
    LocalVariable,
    Property,
    ArrayElement,
    ExceptionObject,
    TypeVariable,
    TypeVariableGroup,
    GenericAdditionalValues
  }
}
