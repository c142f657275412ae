#nullable enable

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Indicates that a symbol is an embedded dependency.
    /// </summary>
    internal sealed class EmbeddedAttribute : global::System.Attribute
    {
        /// <summary>
        /// Marks a type as embedded into this assembly.
        /// </summary>
        public EmbeddedAttribute() { }
    }
}
