/*
 * Base for cmdlet processors. Each public phase (begin, per-record, end) checks that an ambient
 * processing context is set, then runs the matching virtual Core method. A
 * SelectionCancelledException becomes a request to stop cmdlet processing; other exceptions pass
 * through to the caller.
 */
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;
using JetBrains.Rider.PMC.Plugin.NuGet.Exceptions;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.Processors
{
    /// <summary>
    /// Base class for cmdlet processors. Provide necessary aliases.
    /// </summary>
    public abstract class RdCmdletProcessor<TContext> : ICmdletProcessor where TContext : CmdletProcessingContext
    {
        /// <summary>
        /// Static and read on every access from the ambient manager, so the value follows whichever
        /// context is current. The cast throws if that context is not a TContext.
        /// </summary>
        protected static TContext Context => (TContext)CmdletProcessingContextManager.Current;
        protected Lifetime Lifetime => Context.Lifetime;
        protected ICmdletOperations Session => Context.Operations;

        /// <summary>
        /// The default Core methods do nothing, so a subclass overrides only the phases it needs.
        /// </summary>
        protected virtual Task BeginProcessingCoreAsync() => Task.CompletedTask;
        protected virtual Task ProcessRecordCoreAsync() => Task.CompletedTask;
        protected virtual Task EndProcessingCoreAsync() => Task.CompletedTask;

        public async Task BeginProcessingAsync()
        {
            CmdletProcessingContextManager.ThrowIfNotSet();

            try
            {
                await BeginProcessingCoreAsync();
            }
            catch (SelectionCancelledException)
            {
                Session.TerminateProcessing();
            }
        }

        public async Task ProcessRecordAsync()
        {
            CmdletProcessingContextManager.ThrowIfNotSet();

            try
            {
                await ProcessRecordCoreAsync();
            }
            catch (SelectionCancelledException)
            {
                Session.TerminateProcessing();
            }
        }

        public async Task EndProcessingAsync()
        {
            CmdletProcessingContextManager.ThrowIfNotSet();

            try
            {
                await EndProcessingCoreAsync();
            }
            catch (SelectionCancelledException)
            {
                Session.TerminateProcessing();
            }
        }
    }
}
