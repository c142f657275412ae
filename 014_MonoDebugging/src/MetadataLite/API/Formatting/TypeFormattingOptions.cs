/*
 * Plain settable formatting flags, all false by default; ShortFormattingOptions is a single shared
 * instance, so changing a flag on it affects every caller that uses it.
 */
using JetBrains.Annotations;

namespace Mono.Debugging.MetadataLite.API.Formatting
{
  public class TypeFormattingOptions : ITypeFormattingOptions
  {
    [NotNull]
    public static TypeFormattingOptions ShortFormattingOptions { get; } = new TypeFormattingOptions();

    public bool FullyQualifiedNames { get; set; }
    public bool AssemblyQualification { get; set; }
    public bool UseTypeAliases { get; set; }
  }
}
