/*
 * Extension method that sorts a completion status into two groups: the three listed values give
 * true, and any other value gives false.
 */
namespace Mono.Debugging.Backend.DFA
{
    public static class DFACompletionStatusUtils
    {
        public static bool IsExceptionCausedByRoslynRecompilation(this DFACompletionStatus status)
        {
            switch (status)
            {
                case DFACompletionStatus.AssignmentInCapturedScope:
                case DFACompletionStatus.AddressExpressionUsed:
                case DFACompletionStatus.CanNotInterpretFunctionCall:
                    return true;
                // Unlisted or newly added statuses land here unless they get a case label above.
                default:
                    return false;
            }
        }
    }
}
