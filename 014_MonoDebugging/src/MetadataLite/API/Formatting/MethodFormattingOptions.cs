/*
 * Adds method-level settings to the type formatting flags; by default "." separates type and
 * method, and parameters are kept.
 */
namespace Mono.Debugging.MetadataLite.API.Formatting
{
  internal class MethodFormattingOptions : TypeFormattingOptions, IMethodFormattingOptions
  {
    public bool IgnoreGenericSubstitution { get; set; }
    public bool IgnoreParameters { get; set; }
    public string TypeMethodSeparator { get; set; } = ".";
    public string ArgumentsSeparator { get; set; } = " ,";
  }
}
