#if !NET6_0_OR_GREATER   
#pragma warning disable CS1591

namespace System.Runtime.CompilerServices;

[Microsoft.CodeAnalysis.EmbeddedAttribute]
internal sealed class IsUnmanagedAttribute : Attribute
{
    public IsUnmanagedAttribute()
    {
    }
}

#endif
