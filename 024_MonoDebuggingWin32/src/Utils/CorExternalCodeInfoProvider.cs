using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Utils;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client;
using Mono.Debugging.Win32.Frames;

namespace Mono.Debugging.Win32.Utils
{
  /// <summary>
  /// Tells user code from external code: a frame of a function the runtime does not mark as just my
  /// code is external; otherwise its assembly decides, as the custom providers and the core rule it.
  /// </summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorExternalCodeInfoProvider : ExternalCodeInfoProvider<ICorFrame, ICorDebugType>
  {
    private readonly CorDebuggerSession mySession;

    public CorExternalCodeInfoProvider([NotNull] IEnumerable<ICustomExternalCodeInfoProvider> providers, [NotNull] ILogger logger,
      [NotNull] CorDebuggerSession session) : base(providers, logger)
    {
      mySession = session;
    }

    /// <summary>The information of the runtime's frame.</summary>
    public ExternalCodeInfo GetFrameInfo([CanBeNull] ICorDebugFrame frame) => GetFrameInfo(CorFrameBase.Create(mySession.DebugKind, frame));

    protected override bool IsJustMyCode(ICorFrame frame) => frame.IsJustMyCodeFrame();

    protected override AssemblyNameInfo GetAssemblyInfo(ICorFrame frame)
    {
      var function = frame.GetFunctionSafe();
      return function == null ? null : GetAssemblyInfo(function.GetModule());
    }

    protected override bool IsJustMyCode(ICorDebugType type) =>
      type.GetClass(out var @class) >= 0 && @class.GetModule(out var module) >= 0 && module.IsJustMyCode();

    protected override AssemblyNameInfo GetAssemblyInfo(ICorDebugType type) =>
      type.GetClass(out var @class) >= 0 && @class.GetModule(out var module) >= 0 ? GetAssemblyInfo(module) : null;

    [CanBeNull]
    private AssemblyNameInfo GetAssemblyInfo([NotNull] ICorDebugModule module) =>
      mySession.AppDomainsManager.GetOrCreateModuleInfo(module).Metadata?.MetadataAssembly.AssemblyName;
  }

  public static class CorExternalCodeInfoProviderEx
  {
    /// <summary>Whether a frame above the given one (its callers) is user code.</summary>
    public static bool HasUserCodeFrameHigher([CanBeNull] this ICorDebugFrame frame, [NotNull] CorExternalCodeInfoProvider provider)
    {
      for (var caller = frame.GetCallerSafe(); caller != null; caller = caller.GetCallerSafe())
        if (provider.GetFrameInfo(caller) == ExternalCodeInfo.UserCode)
          return true;
      return false;
    }
  }
}
