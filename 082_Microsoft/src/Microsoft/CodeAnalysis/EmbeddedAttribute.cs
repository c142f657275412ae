using System;

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Indicates that the type is only intended to be used by a compiler as part of 
    /// "Language Extensions" feature described in https://github.com/dotnet/csharplang/issues/65
    /// </summary>
    internal sealed class EmbeddedAttribute : Attribute
    {
        /// <summary>
        /// Takes no arguments; applying the attribute is all it conveys.
        /// </summary>
        public EmbeddedAttribute()
        {
        }
    }
}
