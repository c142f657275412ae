namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Indicates that the compiler can emit the attributed type into another assembly if needed to avoid type-forwarding to this assembly.
    /// </summary>
    internal sealed class EmbeddedAttribute : System.Attribute
    {
        /// <summary>
        /// The marker carries no data, so the constructor has nothing to set.
        /// </summary>
        public EmbeddedAttribute()
        {
        }
    }
}
