/*
 * Declares the marker attribute that C# uses to tag embedded, compilation-internal types.
 */
namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : global::System.Attribute
    {
    }
}
