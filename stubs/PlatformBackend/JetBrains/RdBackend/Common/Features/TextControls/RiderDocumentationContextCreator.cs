// Stand-in for the vendor platform's RiderDocumentationContextCreator: the data context of a
// documentation request: the solution, and for a hover the editor it names with its document, the
// offset and the code model's file of the document.
using System.Collections.Generic;
using JetBrains.Application.DataContext;
using JetBrains.DocumentModel;
using JetBrains.DocumentModel.DataContext;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Rider.Model;
using JetBrains.TextControl.DataContext;

namespace JetBrains.RdBackend.Common.Features.TextControls
{
  [SolutionComponent]
  public class RiderDocumentationContextCreator
  {
    private readonly ISolution mySolution;
    private readonly DataContexts myDataContexts;

    public RiderDocumentationContextCreator(ISolution solution, DataContexts dataContexts)
    {
      mySolution = solution;
      myDataContexts = dataContexts;
    }

    /// <summary>The context of a hover (null when its editor is not known), or of the solution alone.</summary>
    public IDataContext CreateDocumentationContext(Lifetime lifetime, LightweightQuickDocRequest request) =>
      SupplementContext(lifetime, myDataContexts.Empty, request);

    /// <summary>The given context with the solution's data and the hover's.</summary>
    public IDataContext SupplementContext(Lifetime lifetime, IDataContext context, LightweightQuickDocRequest request)
    {
      var rules = new List<IDataRule> { new DataRule<ISolution>("Documentation solution", ProjectModelDataConstants.SOLUTION, mySolution) };
      if (request != null)
      {
        var textControl = mySolution.GetComponent<ITextControlHost>().TryGetTextControl(request.TextControlId);
        if (textControl == null) return null;
        var document = textControl.Document;
        rules.Add(new DataRule<JetBrains.TextControl.ITextControl>("Documentation editor", TextControlDataConstants.TEXT_CONTROL, textControl));
        rules.Add(new DataRule<IDocument>("Documentation document", DocumentModelDataConstants.DOCUMENT, document));
        rules.Add(new DataRule<DocumentEditorContext>("Documentation offset", DocumentModelDataConstants.EDITOR_CONTEXT, new DocumentEditorContext(new DocumentOffset(document, request.Offset))));
        var sourceFile = document.GetPsiSourceFile(mySolution);
        if (sourceFile != null) rules.Add(new DataRule<IPsiSourceFile>("Documentation file", PsiDataConstants.SOURCE_FILE, sourceFile));
      }
      return myDataContexts.CloneWithAdditionalDataRules(lifetime, context, rules);
    }
  }
}
