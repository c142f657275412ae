/*
 * Carries options for computing frame properties, set either as two flags or as a symbols source
 * type alone.
 */
using Debugger.Common;
using JetBrains.Annotations;

namespace Mono.Debugging.Backend.CallStacks
{
  public class FramePropertiesCalculationOptions
  {
    public FramePropertiesCalculationOptions(bool canGetDebugInfoFromHost, bool forGetExternalReader)
    {
      CanGetDebugInfoFromHost = canGetDebugInfoFromHost;
      ForGetExternalReader = forGetExternalReader;
    }

    /// <summary>
    /// With this constructor both flags stay false. The other constructor leaves SymbolsSourceType
    /// at its default.
    /// </summary>
    public FramePropertiesCalculationOptions(SymbolsSourceType symbolsSourceType) => SymbolsSourceType = symbolsSourceType;

    public SymbolsSourceType SymbolsSourceType { get; }

    [PublicAPI]
    public bool CanGetDebugInfoFromHost { get; }
    [PublicAPI]
    public bool ForGetExternalReader { get; }
  }
}
