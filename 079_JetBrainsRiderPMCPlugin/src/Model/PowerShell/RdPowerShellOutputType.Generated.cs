/*
 * Abstract root of the PowerShell output values, such as RdAssemblyBinding, RdCompletionResult,
 * RdPowerShellPackage and RdPowerShellOutputType_Unknown. It has no fields. Its static Read and
 * Write go through Rd's Polymorphic helper and are not tied to a single subtype.
 */
using JetBrains.Collections;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;
using JetBrains.Rd.Reflection;
using JetBrains.Threading;
using JetBrains.Rider.PMC.Plugin;
using JetBrains.Rider.PMC.Plugin.Model;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  /// <summary>
  /// <p>Generated from: <i>rd\PowerShell\Model\RdPowerShellOutputType.kt</i></p>
  /// </summary>
  public abstract class RdPowerShellOutputType
  {
    //constructors
    protected RdPowerShellOutputType()
    {
    }
    
    /// <summary>
    /// RdPowerShellOutputType_Unknown.Read is passed to ReadAbstract as the reader it falls back
    /// on.
    /// </summary>
    public static CtxReadDelegate<RdPowerShellOutputType> Read = Polymorphic<RdPowerShellOutputType>.ReadAbstract(RdPowerShellOutputType_Unknown.Read);
    /// <summary>
    /// Subtypes hide this delegate with their own Write. Calling it through the base type goes
    /// through Polymorphic.
    /// </summary>
    public static CtxWriteDelegate<RdPowerShellOutputType> Write = Polymorphic<RdPowerShellOutputType>.Write;
  }
}
