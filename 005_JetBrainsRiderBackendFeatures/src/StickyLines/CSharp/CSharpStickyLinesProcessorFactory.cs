/*
 * Tied to the C# language and created on demand as thread-safe, the factory gives the sticky-lines
 * framework a fresh, field-free CSharpStickyLinesProcessor on every CreateProcessor call.
 */
using JetBrains.Application.Parts;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Resolve;
using JetBrains.RdBackend.Common.Features.StickyLines.Processor;

namespace JetBrains.Rider.Backend.Features.StickyLines.CSharp
{
    [Language(typeof(CSharpLanguage), Instantiation.DemandAnyThreadSafe)]
    internal class CSharpStickyLinesProcessorFactory : IStickyLinesProcessorFactory
    {
        public IStickyLinesProcessor CreateProcessor()
        {
            return new CSharpStickyLinesProcessor();
        }
    }
}
