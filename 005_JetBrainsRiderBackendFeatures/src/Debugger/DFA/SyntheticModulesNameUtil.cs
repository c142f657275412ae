/*
 * Holds a single string constant used as an assembly name prefix.
 */
namespace JetBrains.Rider.Backend.Features.Debugger.DFA;

public static class SyntheticModulesNameUtil
{
    public const string LambdaAssemblyNamePrefix = "___GeneratedEvaluationAssembly___";
}
