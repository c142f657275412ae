/*
 * Registers a factory for the Razor language that can be created on demand from any thread; each
 * CreateProcessor call returns a new RazorStickyLinesProcessor.
 */
using JetBrains.Application.Parts;
using JetBrains.MelbeTra.Feature.Services.StickyLines.Processor;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Razor;

namespace JetBrains.Rider.Backend.Features.StickyLines.Razor
{
  [Language(typeof(RazorLanguage), Instantiation.DemandAnyThreadSafe)]
  public class RazorStickyLinesProcessorFactory : IStickyLinesProcessorFactory
  {
    public IStickyLinesProcessor CreateProcessor()
    {
      return new RazorStickyLinesProcessor();
    }
  }
}
