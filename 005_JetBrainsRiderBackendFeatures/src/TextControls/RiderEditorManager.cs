/*
 * Opens, finds and reports editors for files in a solution, backed by the text control host and
 * the document manager. OpenProjectFile first maps a shared-project file to a concrete project
 * file and may switch the current target framework. It then reuses the current client's last
 * focused editor or any other suitable editor for that file, and only then asks the host to bind a
 * new one. OpenFile skips these reuse checks and binds through the host, creating a project file
 * for the path through the document host. The async methods complete synchronously, and closing
 * editors is not supported.
 */
using JetBrains.Annotations;
using JetBrains.DataFlow;
using JetBrains.DocumentManagers;
using JetBrains.IDE;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rider.Model;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Interfaces;
using JetBrains.RdBackend.Common.Features.TextControls;
using JetBrains.Rider.Backend.Features.Documents;
using JetBrains.TextControl;
using JetBrains.TextControl.CodeWithMe;
using JetBrains.TextControl.TextControlsManagement;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JetBrains.Rider.Backend.Features.TextControls
{
  [SolutionComponent]
  public class RiderEditorManager : IEditorManager
  {
    [NotNull] private readonly RiderTextControlHost myTextControlHost;
    [NotNull] private readonly TextControlManager myTextControlManager;
    [NotNull] private readonly DocumentManager myDocumentManager;
    [NotNull] private readonly ISolution mySolution;
    [NotNull] private readonly ProjectContext myProjectContext;
    [NotNull] private readonly RiderDocumentHost myDocumentHost;

    public RiderEditorManager(Lifetime lifetime,
      RiderTextControlHost textControlHost,
      TextControlManager textControlManager,
      DocumentManager documentManager,
      ProjectContext projectContext,
      ISolution solution,
      RiderDocumentHost documentHost)
    {
      myTextControlHost = textControlHost;
      myTextControlManager = textControlManager;
      myDocumentManager = documentManager;
      myProjectContext = projectContext;
      mySolution = solution;
      myDocumentHost = documentHost;
      // The property is created with the component lifetime, so it lives exactly as long as this
      // component.
      IsFileOpenInProgress = new Property<bool>(lifetime, "EditorManager.IsFileOpenInProgress");
    }

    /// <summary>
    /// Returns true only when options carry a target framework, the file belongs to a project, the
    /// tab options ask for SetCurrentTargetFrameworkId and the project context accepts the switch;
    /// the project lookup is skipped when no framework is given.
    /// </summary>
    private bool TrySetTargetFrameworkId([NotNull] IProjectFile projectFile, [NotNull] OpenFileOptions options)
    {
      // Fast exit
      if (options.TargetFrameworkId == null)
        return false;

      // Then try to set it
      var project = projectFile.GetProject();
      return project != null && options.TabOptions.HasFlag(TabOptions.SetCurrentTargetFrameworkId) &&
             myProjectContext.TrySetCurrentTargetFrameworkId(project, options.TargetFrameworkId);
    }

    public Task<ITextControl> OpenProjectFileAsync(IProjectFile projectFile, OpenFileOptions options)
    {
      // Runs the synchronous open and wraps its result in an already completed task.
      return Task.FromResult(OpenProjectFile(projectFile, options));
    }

    public Task<ITextControl> OpenFileAsync(VirtualFileSystemPath fileName, OpenFileOptions options)
    {
      return Task.FromResult(OpenFile(fileName, options));
    }

    public IProperty<bool> IsFileOpenInProgress { get; }

    public ITextControl OpenProjectFile(IProjectFile initialProjectFile, [NotNull] OpenFileOptions options)
    {
      // Shared-project files are replaced by a file from a concrete project first, so the
      // framework switch and all editor matching below use that file.
      var projectFile = TryAdjustForSharedProject(initialProjectFile);

      TrySetTargetFrameworkId(projectFile, options);

      // Reuse order: the current client's last focused editor if it shows this file and is not a
      // popup-style control, then any suitable editor for the file, then a new one.
      var currentTextView = myTextControlManager.LastFocusedTextControlPerClient.ForCurrentClient();

      if (currentTextView != null && !IsTextControlUnsuitableForNavigation(currentTextView) &&
          IsTextControlForFile(currentTextView, projectFile))
      {
        ITextControlWindowEx.ShowOrFocus(currentTextView.Window, options.Activate);
        return currentTextView;
      }

      var suitableControl = TryFindTextControlForFile(projectFile);

      if (suitableControl != null)
      {
        ITextControlWindowEx.ShowOrFocus(suitableControl.Window, options.Activate);
        return suitableControl;
      }

      // A new editor gets an id built from the file and the location kind derived from the
      // options.
      var textControlLocation = EditorUtil.ToTextControlLocation(options);

      var textControlId  = myTextControlHost.CreateNewTextControlId(projectFile, textControlLocation);

      return OpenInternal(options, textControlId, projectFile);
    }

    public ITextControl OpenFile(VirtualFileSystemPath fileName, [NotNull] OpenFileOptions options)
    {
      var textControlLocation = EditorUtil.ToTextControlLocation(options);
      
      // The default id's DocumentId is used to get or create the project file, so the project file
      // and the new editor refer to the same document.
      var firstTextControlModel = myTextControlHost.CreateDefaultTextControlId(fileName, textControlLocation);

      var projectFile =
        myDocumentHost.GetOrCreateProjectFile(mySolution, fileName, firstTextControlModel.DocumentId);

      return OpenInternal(options, firstTextControlModel, projectFile);
    }

    private ITextControl OpenInternal(OpenFileOptions options, TextControlId textControlId, IProjectFile projectFile)
    {
      var control = myTextControlHost.BindEditor(textControlId, projectFile, options.Activate);
      // Shows the window under the new control's client id cookie, so the focus call is made for
      // that client; the cookie is disposed before the control is returned.
      using (ClientId.CreateCookie(control.GetClientId()))
      {
        ITextControlWindowEx.ShowOrFocus(control.Window, options.Activate);
        return control;
      }
    }

    public void CloseTextControl(ITextControl textControl, CloseTextControlSaveOptions mode)
    {
      // Callers get InvalidOperationException; editors cannot be closed through this manager.
      throw new InvalidOperationException("Not supported");
    }

    public ITextControl TryGetTextControl(IProjectFile projectFile)
    {
      // When several editors show the document, prefers a focused one, then one visible on screen,
      // then the first; returns null when none exist.
      var textControls = myTextControlHost.GetAllTextControls(projectFile.GetDocument());

      if (textControls.IsEmpty())
        return null;

      var textView = textControls.FirstOrDefault(tc => tc.Window.IsFocused.Value);
      if (textView != null)
        return textView;

      var onScreen = textControls.FirstOrDefault(tc => tc.Window.IsVisibleOnScreen.Value);
      if (onScreen != null)
        return onScreen;

      return textControls.FirstOrDefault();
    }

    public IEnumerable<ITextControl> GetTextControls(IProjectFile projectFile)
    {
      // Ids are resolved through the host lazily, each time the returned sequence is enumerated.
      var textControlIds = myTextControlHost.GetTextControlIds(projectFile.GetDocument());
      if (textControlIds.IsEmpty())
        return EmptyList<ITextControl>.Enumerable;

      return textControlIds.Select(x => myTextControlHost.TryGetTextControl(x));
    }

    public bool IsOpenedInTextControl(IProjectFile file)
    {
      return TryGetTextControl(file) != null;
    }

    private bool IsTextControlForFile([NotNull] ITextControl control, [NotNull] IProjectFile file)
    {
      if (control == null) throw new ArgumentNullException("control");
      if (file == null) throw new ArgumentNullException("file");

      // Compares the file with the project file behind the control's document; a document with no
      // project file yields false.
      return file.Equals(myDocumentManager.TryGetProjectFile(control.Document));
    }

    private bool IsTextControlUnsuitableForNavigation([NotNull] ITextControl control)
    {
      // Error stripe tooltips, go-to-file-member views and popup editors are not reused for
      // navigation; a control with no known id has a null kind and counts as suitable.
      var textControlLocation = myTextControlHost.GetTextControlId(control)?.Kind;
      return textControlLocation == TextControlLocation.ErrorStripeTooltip ||
             textControlLocation == TextControlLocation.GoToFileMember ||
             textControlLocation == TextControlLocation.GoToFileMemberPopup ||
             textControlLocation == TextControlLocation.PopupEditor;
    }

    [CanBeNull]
    private ITextControl TryFindTextControlForFile([NotNull] IProjectModelElement file)
    {
      if (file == null)
        throw new ArgumentNullException("file");
      // A file detached from its solution is rejected with ArgumentException before any controls
      // are scanned.
      if (file.GetSolution() == null)
        throw new ArgumentException(
          "The project model element you gave us has gone astray.", "file");

      // Returns the first suitable control, in the manager's order, whose document maps to the
      // file.
      foreach (var control in myTextControlManager.TextControls)
        if (!IsTextControlUnsuitableForNavigation(control) &&
            file.Equals(myDocumentManager.TryGetProjectFile(control.Document)))
          return control;

      return null;
    }

    private static IProjectFile TryAdjustForSharedProject(IProjectFile fileFromSharedProject)
    {
      var solution = fileFromSharedProject.GetSolution();

      // Non-shared files pass through unchanged; a shared file is swapped for the best match among
      // project files found at the same location.
      if (!fileFromSharedProject.GetProject().IsSharedProject())
        return fileFromSharedProject;

      return solution.FindProjectItemsByLocation(fileFromSharedProject.Location)
        .OfType<IProjectFile>()
        .SelectBestProjectFile();
    }
  }
}
