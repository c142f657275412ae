// Stand-in for the vendor platform's IExpressionEvaluationInfoManager: finds the expression to
// evaluate at a range of a file, through the languages' code model.
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Debugger
{
  public interface IExpressionEvaluationInfoManager
  {
    /// <summary>The expression at the range; null when there is none.</summary>
    ExpressionEvaluationInfo FindExpression(IPsiSourceFile sourceFile, DocumentRange range, EvaluationMode mode,
      IPsiSourceFile evaluationPointFile, DocumentOffset evaluationPoint, bool allowInvocations);
  }
}
