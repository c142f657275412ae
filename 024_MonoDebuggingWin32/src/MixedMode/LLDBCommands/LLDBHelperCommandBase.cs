/*
 * Base for commands that serve LLDB requests. It routes an untyped argument to the typed Execute
 * by cast, and IsApplicable checks the argument's runtime type.
 */
using System;
using JetBrains.Interop.WinApi;
using JetBrains.Interop.WinApi.Declarations.Constants;

namespace Mono.Debugging.Win32.MixedMode.LLDBCommands
{
    public abstract class LLDBHelperCommandBase<TArg, TResult> : ILLDBHelperCommand<TArg, TResult>
    {
        public abstract TResult Execute(TArg arg);
        public object Execute(object arg) => Execute((TArg) arg);

        public bool IsApplicable(object arg) => arg is TArg;

        public virtual void SendRequest(object arg, MemoryMapperManager manager)
        {
            // Only a value of the command's result type may be sent back. Anything else throws.
            var answer = arg is TResult res ? res : throw new InvalidOperationException();

            manager.SetAnswerContext(answer);
        }

        /// <summary>
        /// By default a command is expected to run on the session's main thread. Subclasses that
        /// queue their own work override this.
        /// </summary>
        public virtual bool RequiresMainThread => true;
    }
}
