/*
 * Switches that decide how a type's name is written out.
 */
namespace Mono.Debugging.MetadataLite.API.Formatting
{
  public interface ITypeFormattingOptions
  {
    bool FullyQualifiedNames { get; }
    bool AssemblyQualification { get; }
    bool UseTypeAliases { get; }
  }
}
