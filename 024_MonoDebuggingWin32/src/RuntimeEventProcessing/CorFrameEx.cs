/*
 * Extension methods classify managed debugger stack frames: whether the external-code provider
 * excludes a frame, whether it runs MoveNext of the async Main state machine, whether it runs any
 * state-machine MoveNext, and whether an IL offset falls in an async MoveNext catch handler.
 * Frames that are not IL frames yield false. The handler check reads the method's IL body and
 * treats the handler guarding the longest try region as the outermost one.
 */
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Client;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.RuntimeEventProcessing
{
    public static class CorFrameEx
    {
        public static bool IsUserCodeHandlerFrame([CanBeNull] this ICorFrame frame, CorDebuggerSession session,
            ExternalCodeInfoProvider<ICorFrame, ICorDebugType> externalCodeInfoProvider)
        {
            // True for every frame info except Excluded, including for a null frame if the
            // provider accepts it.
            return externalCodeInfoProvider.GetFrameInfo(frame) != ExternalCodeInfo.Excluded;
        }

        public static bool IsMainStateMachine(this ICorFrame frame, CorDebuggerSession session)
        {
            var ilFrame = frame as ICorIlFrame;
            if (ilFrame == null) return false;
            
            var methodSpec = CorMetadataUtil.GetMethodInfo(ilFrame.GetFunction(), session);
            // Matches the owner type name exactly, so only a state machine type named <Main>d__0
            // qualifies.
            if (methodSpec?.OwnerType?.Type?.Name == "<Main>d__0")
            {
                return methodSpec?.Method?.Name == "MoveNext";
            }
            return false;
        }

        public static bool InCompilerGeneratedAsyncMoveNextCatchHandler(this ICorFrame frame, CorDebuggerSession session, int handlerIlOffset)
        {
            var ilFrame = frame as ICorIlFrame;
            if (ilFrame == null) return false;

            var function = ilFrame.GetFunction();
            if (!StateMachineSemanticsUtil.IsAsyncStateMachineOrAsyncIteratorMoveNextMethod(CorMetadataUtil.GetMethodInfo(function, session)))
            {
                return false;
            }

            IMethodBody ilMethod;
            if (!CorDebugFunctionUtil.TryReadIlMethodBody(function, session, out ilMethod, true))
            {
                return false;
            }

            var handler = GetOutermostExceptionHandler(ilMethod);
            if (handler == null)
            {
                return false;
            }

            // Half-open range: with HandlerOffset 40 and HandlerLength 10, offsets 40 through 49
            // match and 50 does not.
            return handlerIlOffset >= handler.HandlerOffset && handlerIlOffset < handler.HandlerOffset + handler.HandlerLength;
        }

        [CanBeNull]
        private static IMethodBodyExceptionHandler GetOutermostExceptionHandler(IMethodBody body)
        {
            // Starting at -1 lets a handler with TryLength 0 still be picked; strict > keeps the
            // first of equal lengths, and an empty handler list returns null.
            var largestTryLength = -1;
            IMethodBodyExceptionHandler largestHandler = null;
            foreach (var exceptionHandler in body.ExceptionHandlers)
            {
                if (exceptionHandler.TryLength > largestTryLength)
                {
                    largestTryLength = exceptionHandler.TryLength;
                    largestHandler = exceptionHandler;
                }
            }
            return largestHandler;
        }
        
        public static bool IsStateMachineFunction([CanBeNull] this ICorFrame frame, [NotNull] CorDebuggerSession session)
        {
            var ilFrame = frame as ICorIlFrame;
            if (ilFrame == null)
            {
                return false;
            }

            var function = ilFrame.GetFunction();
            return CorDebugUtil.IsStateMachineMoveNextMethod(function, session);
        }
    }
}
