/*
 * Finds the SocketWire.Base behind an IWire by following a RealWire field or property through
 * reflection, recursively; it returns null when the chain reaches a value that is neither a Base
 * nor a wire.
 */
using JetBrains.Annotations;
using JetBrains.Reflection;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using static JetBrains.Rd.Impl.SocketWire;

namespace JetBrains.Rider.Backend.Features.Diagnostics;

public static class WireEx
{
    [CanBeNull]
    public static Base GetWireBase(this IWire wire)
    {
        if (wire is Base wireBase)
            return wireBase;

        var innerWire = wire.GetFieldOrPropertyValue("RealWire") as IWire;
        return innerWire == null ? null : GetWireBase(innerWire);
    }
}
