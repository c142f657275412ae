/*
 * Defines class-level attributes that register protocol extension listeners as shell components. A
 * root variant and a solution variant both pass their instantiation flags straight to the shell
 * component base and share an optional Location string. Each attribute can be applied once per
 * class and is not inherited by subclasses.
 */
using System;
using JetBrains.Application;
using JetBrains.Application.Parts;

namespace JetBrains.Rider.Backend.Features.ProtocolExtListeners
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public abstract class ProtocolExtListenerAttributeBase : ShellComponentAttribute
    {
        protected ProtocolExtListenerAttributeBase(Instantiation instantiation) : base(instantiation) { }
        public string? Location { get; set; }
    }

    public sealed class RootProtocolExtListenerAttribute : ProtocolExtListenerAttributeBase
    {
        /// <summary>
        /// Callers may override the default, which combines DemandAnyThreadSafe with one extra
        /// flag, and the solution variant uses the same default.
        /// </summary>
        public RootProtocolExtListenerAttribute(Instantiation instantiation =
            Instantiation.DemandAnyThreadSafe | (Instantiation)128) : base(instantiation) { }
    }

    public sealed class SolutionProtocolExtListenerAttribute : ProtocolExtListenerAttributeBase
    {
        public SolutionProtocolExtListenerAttribute(Instantiation instantiation =
            Instantiation.DemandAnyThreadSafe | (Instantiation)128) : base(instantiation) { }
    }
}
