/*
 * Immutable pair of singular and plural display names for a schema element type; either may be
 * null.
 */
namespace Rider.SqlProj.Worker.SchemaComparison.Options.ObjectTypes.Description
{
  internal class SchemaElementDescription
  {
    public SchemaElementDescription(string? singular, string? plural)
    {
      Singular = singular;
      Plural = plural;
    }

    public string? Singular { get; }
    public string? Plural { get; }
  }
}
