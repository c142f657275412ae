// Stand-in for the vendor platform's extract-method refactoring of C# statements (see RefactoringWorkflowBase:
// the code model's refactoring engine is not here, so it makes no method and gives no result).
using JetBrains.Application.Progress;
using JetBrains.MelbeTra.Feature.Services.Refactorings;
using JetBrains.MelbeTra.Feature.Services.Refactorings.DataModels.RefactoringsDefaultModels;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Refactorings.ExtractMethod2;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Refactorings.CSharp.ExtractMethod2.FromStatements
{
  public class CSharpExtractMethodFromStatementsWorkflow : RefactoringWorkflowBase
  {
    public CSharpExtractMethodFromStatementsWorkflow(ISolution solution, string actionId) : base(solution, actionId) { }

    /// <summary>The statements to extract.</summary>
    public ITreeRange Statements { get; private set; }

    /// <summary>The member whose body holds the statements, where the new method goes beside.</summary>
    public ITypeMemberDeclaration TargetSiteContext => Statements?.First.GetContainingNode<ITypeMemberDeclaration>();

    public ExtractMethodModel Model { get; } = new ExtractMethodModel();
    public ExtractMethodResult Result { get; protected set; }
    public IOccurrenceSelectBehaviour SelectOccurrenceBehaviour { get; set; }

    public bool IsValid() => Statements != null && Statements.First.IsValid() && Statements.Last.IsValid();

    /// <summary>Takes the statements to extract and tells whether the refactoring can run on them.</summary>
    public bool IsAvailable(ITreeRange statements)
    {
      Statements = statements;
      return IsAvailable((JetBrains.Application.DataContext.IDataContext) null);
    }

    /// <summary>Prepares the changes before they are made; false stops the refactoring.</summary>
    public virtual bool PreExecute(IProgressIndicator pi) => IsValid();
  }
}
