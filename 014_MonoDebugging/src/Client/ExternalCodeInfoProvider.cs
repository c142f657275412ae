/*
 * Decides whether a debugger frame or type is user code, external code, or unsure. Subclasses
 * supply the debugger's own Just My Code test and the assembly name. The shared logic then asks
 * the custom providers in descending priority order, and the first answer that is not Unsure wins.
 * Any exception is logged and turned into Unsure.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Metadata.Utils;
using JetBrains.Util;

namespace Mono.Debugging.Client;

/// <summary>Provides debugger frames information about user and external code.</summary>
public abstract class ExternalCodeInfoProvider<TFrame, TType>
  where TFrame : class
  where TType : class
{
  private readonly ILogger myLogger;
  private readonly ICustomExternalCodeInfoProvider[] myProviders;

  /// The default debugger implementation.
  protected abstract bool IsJustMyCode(TFrame frame);

  [CanBeNull]
  protected abstract AssemblyNameInfo GetAssemblyInfo(TFrame frame);

  /// The default debugger implementation.
  protected abstract bool IsJustMyCode(TType type);

  [CanBeNull]
  protected abstract AssemblyNameInfo GetAssemblyInfo(TType type);

  protected ExternalCodeInfoProvider(
    [NotNull] [ItemNotNull] System.Collections.Generic.IEnumerable<ICustomExternalCodeInfoProvider> providers,
    ILogger logger)
  {
    myLogger = logger;

    // The sort fixes the order of the provider calls. With priorities 10 and 0, the provider with
    // 10 is asked first.
    myProviders = providers.OrderByDescending(x => x.Priority).ToArray();
  }

  public ExternalCodeInfo GetFrameInfo([CanBeNull] TFrame frame)
  {
    try
    {
      // A missing frame, or one that the debugger's own test rejects, is external without
      // consulting any provider.
      if (frame is null)
        return ExternalCodeInfo.ExternalCode;
      if (!IsJustMyCode(frame))
        return ExternalCodeInfo.ExternalCode;

      // Without an assembly name the providers have nothing to match against, so the answer is
      // Unsure.
      var frameAssemblyInfo = GetAssemblyInfo(frame);
      return frameAssemblyInfo is null
        ? ExternalCodeInfo.Unsure
        : GetExternalCodeInfoUsingAssembly(frameAssemblyInfo);
    }
    catch (Exception e)
    {
      myLogger.Error(e);
      return ExternalCodeInfo.Unsure;
    }
  }

  public ExternalCodeInfo GetTypeInfo([CanBeNull] TType type)
  {
    try
    {
      if (type is null)
        return ExternalCodeInfo.ExternalCode;
      if (!IsJustMyCode(type))
        return ExternalCodeInfo.ExternalCode;

      var assemblyNameInfo = GetAssemblyInfo(type);
      return assemblyNameInfo is null
        ? ExternalCodeInfo.Unsure
        : GetExternalCodeInfoUsingAssembly(assemblyNameInfo);
    }
    catch (Exception e)
    {
      myLogger.Error(e);
      return ExternalCodeInfo.Unsure;
    }
  }

  public ExternalCodeInfo GetExternalCodeInfoUsingAssembly([NotNull] AssemblyNameInfo assemblyNameInfo)
  {
    // Each provider is asked in turn. Unsure moves on to the next one, and when every provider is
    // unsure the overall result is Unsure.
    foreach (var provider in myProviders)
    {
      try
      {
        var result = provider.GetExternalCodeInfo(assemblyNameInfo);
        if (result != ExternalCodeInfo.Unsure)
          return result;
      }
      catch (Exception e)
      {
        // A throwing provider is logged and skipped, so one broken provider does not stop the rest
        // from being asked.
        myLogger.Error(e, $"Failed to get {nameof(ExternalCodeInfo)} from: {provider.GetType()}");
      }
    }
    
    return ExternalCodeInfo.Unsure;
  }
}
