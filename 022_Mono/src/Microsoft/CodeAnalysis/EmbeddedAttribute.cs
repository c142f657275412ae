/*
 * Declares an internal, sealed attribute with no members in the Microsoft.CodeAnalysis namespace.
 */
namespace Microsoft.CodeAnalysis
{
  internal sealed class EmbeddedAttribute : System.Attribute
  {
  }
}
