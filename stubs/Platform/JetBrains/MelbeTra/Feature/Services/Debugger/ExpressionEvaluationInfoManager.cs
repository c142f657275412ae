// Stand-in for the vendor platform's ExpressionEvaluationInfoManager: the expression at a range is
// a node of the code model, which parses no file here, so none is found.
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Debugger
{
  [SolutionComponent]
  public class ExpressionEvaluationInfoManager : IExpressionEvaluationInfoManager
  {
    public ExpressionEvaluationInfo FindExpression(IPsiSourceFile sourceFile, DocumentRange range, EvaluationMode mode,
      IPsiSourceFile evaluationPointFile, DocumentOffset evaluationPoint, bool allowInvocations) => null;
  }
}
