// Stand-in for the vendor platform's chat data context provider: the solution and the text control
// that the current client focused last, if any.
using System.Collections.Generic;
using JetBrains.Application.DataContext;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.TextControl;
using JetBrains.TextControl.CodeWithMe;
using JetBrains.TextControl.DataContext;

namespace JetBrains.MelbeTra.Feature.Services.ChatContexts
{
  [SolutionComponent]
  public class ChatDataContextProvider : IChatDataContextProvider
  {
    private readonly ISolution mySolution;
    private readonly ITextControlManager myTextControlManager;
    private readonly DataContexts myDataContexts;

    public ChatDataContextProvider(ISolution solution, ITextControlManager textControlManager, DataContexts dataContexts)
    {
      mySolution = solution;
      myTextControlManager = textControlManager;
      myDataContexts = dataContexts;
    }

    public IDataContext GetDataContext(Lifetime lifetime)
    {
      var rules = new List<IDataRule>();
      rules.AddRule("Solution", ProjectModelDataConstants.SOLUTION, mySolution);
      var textControl = myTextControlManager.LastFocusedTextControlPerClient.ForCurrentClient();
      if (textControl != null)
        rules.AddRule("TextControl", TextControlDataConstants.TEXT_CONTROL, textControl);
      return myDataContexts.CreateWithDataRules(lifetime, rules);
    }
  }
}
