using System.Collections.Generic;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.AppDomainsInfo;
using Mono.Debugging.MetadataLite.API;
using TypeSystem;

namespace Mono.Debugging.Backend.Values
{
  /// <summary>Reads a paused frame through its runtime: its method, position, values and generic context.</summary>
  public interface IFramePhysicalAdapter
  {
    /// <summary>The method the frame runs; null when it cannot be resolved (a native frame).</summary>
    [CanBeNull] IMetadataMethodLite Method { get; }

    [CanBeNull] IModuleInfo ModuleInfo { get; }

    /// <summary>The IL offset the frame stands at.</summary>
    int IP { get; }

    int LocalVariableCount { get; }

    int ArgumentCount { get; }

    ulong AppDomainId { get; }

    bool IsManaged { get; }

    [NotNull] IReadOnlyList<IReifiedType> TypeGenericArguments { get; }

    [NotNull] IReadOnlyList<IReifiedType> MethodGenericArguments { get; }

    [CanBeNull] IReifiedType ContainingType { get; }

    [NotNull] IEnumerable<IValueReference> GetArguments();

    [NotNull] IEnumerable<IValueReference> GetLocalVariables();

    [NotNull] IEnumerable<IValueReference> GetCompilerGeneratedVariables();

    /// <summary>Null in a static method.</summary>
    [CanBeNull] IValueReference GetThis();

    /// <summary>Whether a local hoisted into a state machine with the given scope is live at the current IL offset.</summary>
    bool ScopeMatchesCurrentIP(int fieldScopeIndex0Based);
  }

  public interface IFramePhysicalAdapter<TValue> : IFramePhysicalAdapter
  {
    [NotNull] new IEnumerable<IValueReference<TValue>> GetArguments();

    [NotNull] new IEnumerable<IValueReference<TValue>> GetLocalVariables();

    [NotNull] new IEnumerable<IValueReference<TValue>> GetCompilerGeneratedVariables();

    [CanBeNull] new IValueReference<TValue> GetThis();
  }
}
