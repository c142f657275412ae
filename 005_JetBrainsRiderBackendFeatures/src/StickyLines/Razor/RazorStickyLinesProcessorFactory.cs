/*
 * Builds sticky-line processors for the Razor language, returning a new RazorStickyLinesProcessor
 * on each CreateProcessor call.
 */
using JetBrains.Application.Parts;
using JetBrains.RdBackend.Common.Features.StickyLines;
using JetBrains.RdBackend.Common.Features.StickyLines.Processor;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Razor;

namespace JetBrains.Rider.Backend.Features.StickyLines.Razor
{
  [Language(typeof(RazorLanguage))]
  // MelbeTra disable once UnusedType.Global
  public class RazorStickyLinesProcessorFactory : IStickyLinesProcessorFactory
  {
    /// <summary>
    /// No instance is reused between calls.
    /// </summary>
    public IStickyLinesProcessor CreateProcessor()
    {
      return new RazorStickyLinesProcessor();
    }
  }
}
