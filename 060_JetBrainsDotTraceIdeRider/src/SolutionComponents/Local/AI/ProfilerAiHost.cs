/*
 * Hosts the profiler AI chat tool window in Rider. The user opens a snapshot, and an analysis
 * session then seeds the prompt box with the call tree's opening subtree. Prompts go to the
 * frontend through the model's SendPrompt call, and the reply, a cancellation or an error is
 * appended to the session's activity log. Each added log entry fans out to a per-session log file
 * and to this class's Report, which adds a colored bubble to the chat list. Opening a new profile
 * ends the previous session's subscription through myAiUserLifetime and repoints
 * myAiChatLogFilePath at the new log.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Components.Theming;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.Collections.Viewable;
using JetBrains.Common.Util;
using JetBrains.DataFlow;
using JetBrains.DotTrace.DataStructures.Resources;
using JetBrains.DotTrace.Features.ShellComponents.Local;
using JetBrains.DotTrace.Sdk;
using JetBrains.IDE;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation;
using JetBrains.Rider.Backend.Features;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.UI.RichText;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Util.Media;
using JetBrains.Util.Special;
using FqnNavigator = JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation.FqnNavigator;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI;

[SolutionComponent(Instantiation.ContainerAsyncPrimaryThread)]
public class ProfilerAiHost : IAiActivityReport
{
  private readonly Lifetime myLifetime;
  /// <summary>
  /// Each call to Next ends the lifetime it handed out before, which detaches the previous
  /// session's activity-log handler.
  /// </summary>
  private readonly SequentialLifetimes myAiUserLifetime;
  private readonly FqnNavigator myFqnNavigator;
  private readonly PersistentPathDialogs myOpenSaveFileService;
  private readonly Sdk.DotTrace myDotTrace;
  private readonly IShellLocks myThreading;
  private readonly BeTextControl myInputTextBox;
  private readonly BeButton mySendPromptButton;
  private readonly BeButton mySendPromptWithHistoryButton;
  private readonly ProfilerAiModel myModel;
  /// <summary>
  /// Null until the first session starts; SeeLog and the history button both return early while it
  /// is null.
  /// </summary>
  private FileSystemPath myAiChatLogFilePath;
  /// <summary>
  /// Kept so that See log starts a new viewer only when none is running.
  /// </summary>
  private Process myAiChatLotViewerProcess;

  private readonly ILogger myLogger = Logger.GetLogger<ProfilerAiHost>();
  private readonly BeGrid myChatList = BeControls.GetGrid(GridOrientation.Vertical);

  /// <summary>
  /// If either required variable is missing, it returns only the setup lines for the missing ones;
  /// for example, with just LLLM_API_KEY unset the text is that single instruction. With both set,
  /// it shows the prompt path and the model, which is "anthropic" when PROFILER_AI_MODEL is unset.
  /// </summary>
  private static string CreateHintText()
  {
    var builder = new StringBuilder();
    var apiKey = Environment.GetEnvironmentVariable("LLLM_API_KEY");
    if (apiKey == null)
      builder.AppendLine("Provide your LiteLLM api key via %LLLM_API_KEY% environment variable.");
    var systemPromptPath = Environment.GetEnvironmentVariable("PROFILER_AI_SYSTEM_PROMPT");
    if (systemPromptPath == null)
      builder.AppendLine("Provide the path to the file with the system prompt via %PROFILER_AI_SYSTEM_PROMPT% environment variable.");
    if (apiKey == null || systemPromptPath == null)
      return builder.ToString();

    builder.AppendLine("Open a profile to start analysis");
    builder.AppendLine();
    builder.AppendLine("System prompt path = " + systemPromptPath);
    var model = Environment.GetEnvironmentVariable("PROFILER_AI_MODEL") ?? "anthropic";
    builder.AppendLine();
    builder.AppendLine("Model = " + model);
    return builder.ToString();
  }

  public ProfilerAiHost(Lifetime lifetime, FqnNavigator fqnNavigator, SolutionModel solutionModel, IconHostBase iconHostBase,
    PersistentPathDialogs openSaveFileService, [NotNull] Sdk.DotTrace dotTrace, IShellLocks shellLocks)
  {
    myLifetime = lifetime;
    myFqnNavigator = fqnNavigator;
    myAiUserLifetime = new SequentialLifetimes(myLifetime);
    myOpenSaveFileService = openSaveFileService;
    myDotTrace = dotTrace ?? throw new ArgumentNullException(nameof(dotTrace));
    myThreading = shellLocks;
    myModel = solutionModel.GetCurrentSolution().GetProfilerAiModel();
    // The box stays disabled and shows the hint text until a session replaces it with the first
    // prompt.
    myInputTextBox = BeControls.GetTextControl("", true).With(textBox =>
    {
      textBox.WithLineBorder();
      textBox.Enabled.Value = false;
      textBox.Text.Value = CreateHintText();
    });
    mySendPromptWithHistoryButton = BeControls.GetButton("Send prompt with history", Lifetime.Eternal, OnSendPromptWithHistoryButtonClick);
    mySendPromptButton = BeControls.GetButton("Send prompt", Lifetime.Eternal, OnSendPromptButtonClick);
    // AdviseUntil unsubscribes once the handler returns true, so the window content is built on
    // the first visible signal only, and later hide and show cycles reuse it.
    myModel.IsToolWindowVisible.AdviseUntil(lifetime, isVisible =>
    {
      if (isVisible)
        CreateToolWindow(lifetime, iconHostBase);
      return isVisible;
    });
  }

  private async Task StartAnalysisSession(IProfile profile)
  {
    // Clears the previous session's bubbles before the new session starts reporting into the same
    // list.
    myChatList.Items.Value.Clear();
    var sessionLifetime = myAiUserLifetime.Next();
    // For a profile named app.dtp the log is app-MM-dd--HH-mm-ss.ai.log with the current local
    // time, placed in the profile's directory.
    var logFileName = string.Format("{0}-{1:MM-dd--HH-mm-ss}.ai.log", profile.FilePath.NameWithoutExtension, DateTime.Now);
    myAiChatLogFilePath = profile.FilePath.Directory / logFileName;
    var reporter = new MultiActivityReport(new FileActivityReport(myAiChatLogFilePath), this);
    new SourceCodeTools(profile, myFqnNavigator, myThreading, reporter);
    // IsLegitToSendToAi is passed as the filter that decides which tree nodes the tools may
    // include.
    var callTreeTools = new CallTreeTools(profile, reporter, IsLegitToSendToAi);
    var session = new ProfilerAiSession();
    // Only additions with a non-null entry are forwarded, and the handler dies when the next
    // session calls Next.
    session.ActivityLog.Change.Advise(sessionLifetime, evt =>
    {
      if (evt.Kind != AddUpdateRemove.Add)
        return;
      if (evt.NewValue == null)
        return;
      var activity = evt.NewValue;
      reporter.Report(activity.Type, activity.Text);
    });
    // The session is published to the model before the subtree is requested, so entries logged
    // during that request already reach the reporter.
    myModel.ProfilerAiSession.Value = session;
    // The prompt box stays disabled until this await completes; if it throws, the exception
    // surfaces in OpenProfileAsync's catch.
    var subTree = await callTreeTools.GetSubTree(myLifetime, null, ExpandingTreeStrategy.ExpandUpToBranchingPoint);
    var prompt = Const.NewCallTreeRootPrefix + subTree;
    myInputTextBox.With(textBox =>
    {
      textBox.Text.Value = prompt;
      textBox.Enabled.Value = true;
    });
  }

  /// <summary>
  /// The comparison is strict, so a node at exactly 1 percent is excluded and one at 2 is included.
  /// </summary>
  public static bool IsLegitToSendToAi(ITreeNode node)
  {
    return node.Percentage > 1;
  }

  private void CreateToolWindow(Lifetime lifetime, IconHostBase iconHostBase)
  {
    // The toolbar's button actions capture the window lifetime, so opened profiles live as long as
    // the window content.
    var toolbar = BeControls.GetToolbar(string.Empty.GetBeLabel(), BeDock.RIGHT)
      .AddButton(BeControls.GetIcon(CommonThemedIcons.Create.Id, iconHostBase), "Open profile", () => OpenProfileAsync(lifetime), lifetime)
      .AddButton(BeControls.GetIcon(CommonThemedIcons.View.Id, iconHostBase), "See log", () => SeeLog(), lifetime);

    var chatPanel = BeControls.GetScrollablePanel(myChatList)
      .WithLineBorder()
      .WithColor(JetRgbaColors.Aqua);

    var buttonsPanel = BeControls.GetEmptyGrid(GridOrientation.Horizontal)
      .With(grid => grid.WithColor(JetRgbaColors.White))
      .AddElement(mySendPromptButton, BeSizingType.Fit, BeAlignment.Left)
      .AddElement(mySendPromptWithHistoryButton, BeSizingType.Fit, BeAlignment.Left);

    var promptPanel = BeControls.GetEmptyGrid(GridOrientation.Vertical)
      .AddElement(myInputTextBox, BeSizingType.Fill)
      .AddElement(buttonsPanel, BeSizingType.Fit)
      .WithLineBorder();

    // The split gives 0.7 of the height to the chat list and the rest to the prompt panel.
    var content = BeControls.GetEmptyGrid(GridOrientation.Vertical)
      .AddElement(BeControls.GetSplitControl(chatPanel, promptPanel, 0.7f, true), BeSizingType.Fill);

    var root = BeControls.GetEmptyGrid(GridOrientation.Horizontal)
      .AddElement(toolbar, BeSizingType.Fit)
      .AddElement(content, BeSizingType.Fill);

    // Assigning the content hands the whole control tree to the frontend tool window.
    myModel.TwContent.Value = root;
  }

  private void OnSendPromptWithHistoryButtonClick()
  {
    if (myModel.ProfilerAiSession.Value == null || myAiChatLogFilePath == null)
      return;
    var text = myInputTextBox.Text.Value;
    // The user entry is added before the file is read, so the history sent ends with the prompt
    // the file reporter has just written.
    myModel.ProfilerAiSession.Value.ActivityLog.Add(new ProfilerAiActivity(text, ProfilerAiActivityType.User));
    string history;
    // FileShare.ReadWrite is needed because FileActivityReport keeps the log open for writing for
    // the whole session.
    using (var stream = new FileStream(myAiChatLogFilePath.FullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
    using (var reader = new StreamReader(stream))
      history = reader.ReadToEnd();
    SendPrompt(history);
  }

  private void OnSendPromptButtonClick()
  {
    if (myModel.ProfilerAiSession.Value == null)
      return;
    var text = myInputTextBox.Text.Value;
    myModel.ProfilerAiSession.Value.ActivityLog.Add(new ProfilerAiActivity(text, ProfilerAiActivityType.User));
    SendPrompt(text);
  }

  /// <summary>
  /// The box is disabled while the request runs, and the callback re-enables it and clears it for
  /// every status.
  /// </summary>
  private void SendPrompt(string prompt)
  {
    myInputTextBox.With(textBox =>
    {
      textBox.Text.Value = "chapAI is thinking";
      textBox.Enabled.Value = false;
    });
    // AdviseOnce handles only the first result, and the entry goes to whichever session the model
    // holds when that result arrives.
    myModel.SendPrompt.Start(myLifetime, prompt).Result.AdviseOnce(myLifetime, rdResult =>
    {
      switch (rdResult.Status)
      {
        case RdTaskStatus.Success:
          myModel.ProfilerAiSession.Value.ActivityLog.Add(new ProfilerAiActivity(rdResult.Result, ProfilerAiActivityType.Assistant));
          break;
        case RdTaskStatus.Canceled:
          myModel.ProfilerAiSession.Value.ActivityLog.Add(new ProfilerAiActivity("Cancelled", ProfilerAiActivityType.DebugMessage));
          break;
        case RdTaskStatus.Faulted:
          myModel.ProfilerAiSession.Value.ActivityLog.Add(new ProfilerAiActivity(rdResult.Error.ToString(), ProfilerAiActivityType.ErrorMessage));
          break;
        default:
          // Any status other than the three handled values throws inside the callback, leaving the
          // box disabled.
          throw new ArgumentOutOfRangeException();
      }
      myInputTextBox.With(textBox =>
      {
        textBox.Text.Value = "";
        textBox.Enabled.Value = true;
      });
    });
  }

  /// <summary>
  /// UseShellExecute opens the log with the system's associated application, and a new viewer is
  /// started only if none exists or the last one has exited.
  /// </summary>
  private void SeeLog()
  {
    if (myAiChatLogFilePath == null)
      return;
    if (myAiChatLotViewerProcess == null || myAiChatLotViewerProcess.HasExited)
      myAiChatLotViewerProcess = Process.Start(new ProcessStartInfo(myAiChatLogFilePath.FullPath) { UseShellExecute = true });
  }

  /// <summary>
  /// Declared async void, so nothing awaits it; any failure from the dialog, the profile opening or
  /// the session start is caught and logged here.
  /// </summary>
  private async void OpenProfileAsync(Lifetime lifetime)
  {
    try
    {
      var profilePath = myOpenSaveFileService.OpenFileDialog(UIResources.OpenSnapshotDialog_Title,
        ChooseFileType.Add(new[] { ".dtp", ".dtt", ".tmp", ".nettrace" }, UIResources.OpenSnapshotDialog_SupportedFilesDescription));
      // An empty or null path means the dialog was dismissed, and nothing changes.
      if (profilePath.IsNullOrEmpty())
        return;
      var profile = await myDotTrace.OpenProfile(lifetime, profilePath, false);
      await StartAnalysisSession(profile);
    }
    catch (Exception e)
    {
      myLogger.LogException(e);
    }
  }

  /// <summary>
  /// Called by the session's reporter for every logged entry and appends one bubble per call, in
  /// order.
  /// </summary>
  public void Report(ProfilerAiActivityType activity, string message)
  {
    BeControl messageControl = BeControls.GetRichText(message, JetFontStyles.Regular, JetRgbaColors.Black, null, true);
    messageControl = activity switch
    {
      ProfilerAiActivityType.User => messageControl.WithColor(JetRgbaColor.FromRgb(245, 245, 255)),
      ProfilerAiActivityType.Assistant => messageControl.WithColor(JetRgbaColor.FromRgb(255, 255, 240)),
      ProfilerAiActivityType.FunctionCall => messageControl.WithColor(JetRgbaColor.FromRgb(255, 245, 245)),
      ProfilerAiActivityType.FunctionResult => messageControl.WithColor(JetRgbaColor.FromRgb(245, 255, 245)),
      ProfilerAiActivityType.DebugMessage => messageControl.WithColor(JetRgbaColor.FromRgb(255, 170, 170)),
      ProfilerAiActivityType.ErrorMessage => messageControl.WithColor(JetRgbaColor.FromRgb(255, 170, 170)),
      _ => throw new ArgumentOutOfRangeException(nameof(activity), activity, null)
    };
    myChatList.AddElement(messageControl, BeSizingType.Fit);
  }
}
