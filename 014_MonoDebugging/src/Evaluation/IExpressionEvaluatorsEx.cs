/*
 * Extension methods that evaluate an EvaluationExpression in a frame. Each call clones the options
 * and copies the expression's namespace imports and assembly infos into the clone, so the options
 * object that was passed in stays unchanged.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;

namespace Mono.Debugging.Evaluation
{
    public static class IExpressionEvaluatorsEx
    {
        [NotNull]
        public static IValueReference Evaluate([NotNull] this IExpressionEvaluators evaluators, IStackFrame frame, [NotNull] EvaluationExpression evaluationExpression, bool allowInvokes = true)
        {
            // Starts from the session's evaluation options. Passing false for allowInvokes turns
            // off both target invocation and invocation with cross-thread dependency.
            return Evaluate(evaluators, frame, evaluationExpression, frame.DebuggerSession.EvaluationOptions.MutableCloneWith(options =>
            {
                options.AllowTargetInvoke = allowInvokes;
                options.AllowInvokeWithCrossThreadDependency = allowInvokes;
            }));
        }

        [NotNull]
        public static IValueReference Evaluate([NotNull] this IExpressionEvaluators evaluators, IStackFrame frame, [NotNull] EvaluationExpression evaluationExpression, [NotNull] IEvaluationOptions options)
        {
            // The clone carries this expression's imports and assembly infos into the evaluator,
            // which receives only the expression text.
            var newOptions = options.MutableCloneWith(evaluationOptions =>
            {
                evaluationOptions.NamespaceImports = evaluationExpression.ImportsList;
                evaluationOptions.ExtraAssemblyInfos = evaluationExpression.AssemblyInfos;
            });
            return evaluators.Evaluate(frame, evaluationExpression.Expression, newOptions);
        }
    }
}
