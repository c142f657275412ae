namespace System.Runtime.CompilerServices
{
using System;
#pragma warning disable

[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
#if SYSTEM_PRIVATE_CORELIB
    public
#else
internal
#endif
    sealed partial class RefSafetyRulesAttribute : Attribute
{
    public RefSafetyRulesAttribute(int version) => Version = version;

}

#pragma warning restore
}

namespace Microsoft.CodeAnalysis
{
using System;
#pragma warning disable

    internal sealed class EmbeddedAttribute : Attribute
{
}

#pragma warning restore
}
