/*
 * Options for printing a method's name, adding method-only switches to the ones used for its owner
 * type.
 */
namespace Mono.Debugging.MetadataLite.API.Formatting
{
  public interface IMethodFormattingOptions : ITypeFormattingOptions
  {
    bool IgnoreGenericSubstitution { get; }
    bool IgnoreParameters { get; }
    string TypeMethodSeparator { get; }
    string ArgumentsSeparator { get; set; }
  }
}
