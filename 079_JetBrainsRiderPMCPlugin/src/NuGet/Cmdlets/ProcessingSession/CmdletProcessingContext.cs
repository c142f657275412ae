using JetBrains.Annotations;
using System;
using System.Threading;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rider.PMC.Plugin.DefaultItemSelection;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession
{
    /// <summary>
    /// Per-command data shared by the cmdlet processors. The required members must be set on
    /// creation; InputData can be replaced later.
    /// </summary>
    public class CmdletProcessingContext
    {
        /// <summary>
        /// An identifier of the current powershell session.
        /// </summary>
        public int                            SessionId                 { get; init;  }
        public ICmdletOperations              Operations                { get; init;  }
        public ISelectedItemProvider   SelectedItemProvider { get; init;  }
        public Lifetime                       Lifetime                  { get; init;  }
        
        public virtual PowerShellInputData             InputData                 { get; set;   }
    }
    
    
    public static class CmdletProcessingContextManager
    {
        /// <summary>
        /// AsyncLocal makes the context flow with the async call chain, so concurrent commands each
        /// see their own context.
        /// </summary>
        private static readonly AsyncLocal<CmdletProcessingContext> Context = new();

        /// <summary>
        /// Returns current <see cref="CmdletProcessingContext"/> or null if not set.
        /// </summary>
        [CanBeNull]
        public static CmdletProcessingContext Current => Context.Value;

        /// <summary>
        /// Returns current <see cref="CmdletProcessingContext"/> or throws an exception.
        /// </summary>
        [NotNull]
        public static CmdletProcessingContext GetCurrentOrThrow()
        {
            ThrowIfNotSet();
            return Context.Value!;
        }
        
        /// <summary>
        /// Throws an exception if the context is not set.
        /// </summary>
        public static void ThrowIfNotSet()
        {
            if (Context.Value == null)
                throw new InvalidOperationException("CmdletProcessingContext is not set.");
        }

        /// <summary>
        /// The returned handle must be disposed to restore the previous context. Nested uses
        /// therefore unwind in reverse order, and disposing out of order restores the wrong
        /// context.
        /// </summary>
        [MustDisposeResource, NotNull]
        public static IDisposable Use(CmdletProcessingContext context)
        {
            var oldContext = Context.Value;
            Context.Value = context;
                
            return Disposable.CreateAction(() => Context.Value = oldContext);
        }
    }
}
