// Stand-in for the vendor platform's ImplementThisContextActionBase: on a C# function at the caret, asks
// the AI assistant's chat window to implement it, sending the function's code.
using System.Collections.Generic;
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.MelbeTra.Feature.Services.Bulbs;
using JetBrains.MelbeTra.Feature.Services.ContextActions;
using JetBrains.MelbeTra.Feature.Services.Intentions;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;
using JetBrains.TextControl;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.AI.CSharp.ContextActions
{
  /// <summary>
  /// Offers one item while a C# function is at the caret and the chat window is ready; executing
  /// starts a new chat asking to implement it, attaching its code.
  /// </summary>
  public abstract class ImplementThisContextActionBase : IContextAction, IBulbAction
  {
    private readonly LanguageIndependentContextActionDataProvider myDataProvider;

    protected ImplementThisContextActionBase(LanguageIndependentContextActionDataProvider dataProvider) { myDataProvider = dataProvider; }

    private ICSharpFunctionDeclaration Function => myDataProvider.GetSelectedElement<ICSharpFunctionDeclaration>(false, false);

    public bool IsAvailable(IUserDataHolder cache) => Function != null && myDataProvider.Solution.TryGetComponent<IChatToolWindowHost>() is { IsReady: true };

    public IEnumerable<IntentionAction> CreateBulbItems() => new[] { this.ToContextActionIntention(new InvisibleAnchor(null), null) };

    public string Text => "Implement with AI";

    public void Execute(ISolution solution, ITextControl textControl)
    {
      var function = Function;
      if (function == null) return;
      var request = "Implement the function " + function.DeclaredName;
      var file = function.GetSourceFile()?.GetLocation().FullPath;
      solution.GetComponent<IChatToolWindowHost>().ShowAndStartNewSession(GetType(), null,
        new ChatMessageParameters(request, request + ":", new[] { new ChatMessageAttachment(file, function.GetText()) }));
    }
  }
}
