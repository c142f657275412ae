/*
 * Runs the rename of a solution folder. Initialize seeds the editable Name with the folder's
 * current name, and the page edits it. PreExecute does all the real work: under the solution write
 * lock it asks the solution host to rename the folder's project mark, then commits documents and
 * updates caches. CreateRefactoring therefore returns an executer that does nothing.
 * OnSuccessfullyFinished tells the frontend which project model item was renamed. The provider
 * offers one such workflow for a data context.
 */
using System;
using System.Collections.Generic;
using System.IO;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Refactorings.RenameProjectElement;
using JetBrains.Application.DataContext;
using JetBrains.Application.I18n;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Metadata.Reader.API;
using JetBrains.IDE.UI;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Impl;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.RdBackend.Common.Features.Refactorings.Common.Obsolete;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Feature.Services.Refactorings;
using JetBrains.MelbeTra.Feature.Services.Refactorings.Specific;
using JetBrains.MelbeTra.Refactorings;
using JetBrains.MelbeTra.Refactorings.Workflow;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Refactorings.RenameSolutionFolder
{
  public class RenameSolutionFolderWorkflow : RenameProjectElementWorkflowBase<IProject>
  {
    public RenameSolutionFolderWorkflow(ISolution solution, string actionId) : base(solution, actionId)
    {
    }

    /// <summary>
    /// Null until Initialize succeeds, so the page and PreExecute depend on Initialize having
    /// returned true.
    /// </summary>
    public IProperty<string> Name { get; private set; }

    public override IRefactoringPage FirstPendingRefactoringPage
    {
      get
      {
        // Each read builds a new page sequence tied to the workflow's lifetime.
        return new SequencePages(new RenameSolutionFolderPage(this), WorkflowExecuterLifetime);
      }
    }

    public override bool Initialize(IDataContext context)
    {
      // When the base cannot resolve an element, Name is never created and the workflow is
      // refused.
      if (!base.Initialize(context))
        return false;

      Name = new Property<string>(WorkflowExecuterLifetime, "Rename.Name", Element.Name);
      return true;
    }

    public override bool PreExecute(IProgressIndicator pi)
    {
      pi.Start(5);

      // The lock covers only the rename; committing documents and updating caches happen after it
      // is released.
      using (Solution.Locks.UsingWriteLock())
      {
        try
        {
          var projectModelViewHost = Solution.GetComponent<ProjectModelViewHost>();
          var solutionHost = Solution.ProjectsHostContainer().GetComponent<ISolutionHost>();
          // The rename runs inside a batch cookie of the project model view host.
          using (projectModelViewHost.CreateBatchCookie())
          {
            var newName = Name.Value;
            // The same new name is passed for both name arguments. NotNull asserts that the folder
            // has a project mark.
            solutionHost.RenameProject(Element.GetProjectMark().NotNull(), newName, newName);
          }
        }
        catch (IOException e)
        {
          // An IOException is shown to the user, while any other exception is only logged. Both
          // return false so the refactoring stops before cache updates.
          MessageBox.ShowError((Strings.IOError__Text).Format(e.Message.NON_LOCALIZABLE()), Strings.UnableToPerformRefactoring_Caption);
          return false;
        }
        catch (Exception e)
        {
          Logger.GetLogger<RenameSolutionFolderWorkflow>().Error(e);
          return false;
        }
      }

      pi.TaskName = Strings.UpdatingCaches_Text;
      PsiServices.Files.CommitAllDocuments();
      PsiServices.Caches.Update();
      pi.Advance(1);

      return true;
    }

    public override IRefactoringExecuter CreateRefactoring(IRefactoringDriver driver)
    {
      // Nothing is left to execute, because the rename already happened in PreExecute.
      return EmptyRefactoringExecuter.Instance;
    }
    
    protected override void OnSuccessfullyFinished()
    {
      // The frontend id is looked up from the project mark after the rename, and the event sent to
      // the frontend carries it.
      var id = Solution.GetComponent<ProjectModelViewHost>().GetIdByItem(Element.GetProjectMark().NotNull());

      Solution.GetProtocolSolution().GetProjectModelTasks().ProjectElementRenamed(new RdRenameSolutionFolderEvent(id));

      base.OnSuccessfullyFinished();
    }

    protected override IProject GetElementToRename(IProjectModelElement element)
    {
      // Only solution folders are renamed here; regular projects and other elements yield null.
      if (element is IProject project && project.IsSolutionFolder())
        return project;
      return null;
    }
  }

  [RefactoringWorkflowProvider]
  public class RenameSolutionFolderWorkflowProvider : RenameWorkflowProvider
  {
    public override IEnumerable<IRefactoringWorkflow> CreateWorkflow(IDataContext dataContext)
    {
      var solution = dataContext.GetData(JetBrains.ProjectModel.DataContext.ProjectModelDataConstants.SOLUTION);
      // Exactly one workflow is returned, built with the solution taken from the data context.
      return new RenameSolutionFolderWorkflow[] {new RenameSolutionFolderWorkflow(solution, ActionId)};
    }
  }
}
