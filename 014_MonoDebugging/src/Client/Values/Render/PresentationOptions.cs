/*
 * Implements every option as a mutable property with a default, and lets subclasses copy another
 * options object's values in. EvaluationOptions.CopyOf builds its copies through CopyFrom, so
 * every property added here also needs a line there.
 */
using System;
using Mono.Debugging.Client.DebuggerOptions;

namespace Mono.Debugging.Client.Values.Render
{
  /// <summary>
  /// The options as plain settable values. Changing one of a shared instance changes it for every
  /// user, so callers change copies made by <see cref="PresentationOptionsEx.WithOverridden{T}"/>.
  /// </summary>
  public class PresentationOptions : IPresentationOptions
  {
    /// <summary>
    /// Default is an EvaluationOptions, so it also passes as IEvaluationOptions. It is a single
    /// shared mutable instance.
    /// </summary>
    public static IPresentationOptions Default { get; } = new EvaluationOptions();

    /// <summary>
    /// By default, calls into the debuggee are allowed, but not calls with a cross-thread
    /// dependency.
    /// </summary>
    public bool AllowTargetInvoke { get; set; } = true;
    public bool FullInvokesAllowed { get; set; } = true;
    public bool AllowInvokeWithCrossThreadDependency { get; set; }
    public int EvaluationTimeout { get; set; } = 5000;
    public bool TryInterpret { get; set; }
    public bool InterpretAutoProperties { get; set; }
    public bool EllipsizeStrings { get; set; }
    public bool StaticMembers { get; set; } = true;
    public bool NonPublicMembers { get; set; } = true;
    public bool GroupPrivateMembers { get; set; }
    public bool ShowCompilerGeneratedMembers { get; set; }
    public bool EvaluateDebuggerTypeProxy { get; set; } = true;
    public bool RawNodeForDebuggerBrowsableValues { get; set; }
    public bool FullyQualifiedNames { get; set; }
    public bool AssemblyQualification { get; set; }
    public bool UseTypeAliases { get; set; } = true;

    /// <summary>
    /// Fetch settings are copied from any source. The other settings are copied only when the
    /// source is IPresentationOptions, which also brings in the type formatting settings.
    /// </summary>
    protected void CopyFrom(IValueFetchOptions source)
    {
      AllowTargetInvoke = source.AllowTargetInvoke;
      FullInvokesAllowed = source.FullInvokesAllowed;
      AllowInvokeWithCrossThreadDependency = source.AllowInvokeWithCrossThreadDependency;
      EvaluationTimeout = source.EvaluationTimeout;
      TryInterpret = source.TryInterpret;
      InterpretAutoProperties = source.InterpretAutoProperties;
      // A source that has only fetch options leaves the display and formatting settings at this
      // instance's current values, which are the defaults for a new instance.
      if (source is not IPresentationOptions presentation) return;
      EllipsizeStrings = presentation.EllipsizeStrings;
      StaticMembers = presentation.StaticMembers;
      NonPublicMembers = presentation.NonPublicMembers;
      GroupPrivateMembers = presentation.GroupPrivateMembers;
      ShowCompilerGeneratedMembers = presentation.ShowCompilerGeneratedMembers;
      EvaluateDebuggerTypeProxy = presentation.EvaluateDebuggerTypeProxy;
      RawNodeForDebuggerBrowsableValues = presentation.RawNodeForDebuggerBrowsableValues;
      FullyQualifiedNames = presentation.FullyQualifiedNames;
      AssemblyQualification = presentation.AssemblyQualification;
      UseTypeAliases = presentation.UseTypeAliases;
    }
  }
}
