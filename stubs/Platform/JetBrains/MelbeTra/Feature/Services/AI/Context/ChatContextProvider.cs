// Stand-in for the vendor platform's chat context provider: tells the AI assistant's chat the solution
// of the data context with its projects, and the file of its editor with the caret's offset.
using System.Linq;
using System.Text;
using JetBrains.Application.DataContext;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.TextControl;
using JetBrains.TextControl.DataContext;

namespace JetBrains.MelbeTra.Feature.Services.AI.Context
{
  [SolutionComponent]
  public class ChatContextProvider : IChatContextProvider
  {
    public ChatContextData GetContext(IDataContext dataContext)
    {
      var text = new StringBuilder();
      var solution = dataContext.GetData(ProjectModelDataConstants.SOLUTION);
      if (solution != null)
      {
        text.AppendLine("Solution: " + solution.Name);
        foreach (var project in solution.GetAllProjects())
          text.AppendLine("Project: " + project.Name + " (" + string.Join(", ", project.TargetFrameworkIds.Select(id => id.UniqueString)) + ")");
      }
      var textControl = dataContext.GetData(TextControlDataConstants.TEXT_CONTROL);
      var file = textControl == null || solution == null ? null : textControl.Document.GetPsiSourceFile(solution);
      if (file != null)
        text.AppendLine("Current file: " + file.GetLocation().FullPath + ", caret at offset " + textControl.Caret.Offset());
      return new ChatContextData(text.ToString());
    }
  }
}
