// Stand-in for the vendor platform's NuGetNotification: what the IDE tells the user of a package
// operation's outcome, with the buttons it offers, how it stands and where it shows.
using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.ProjectModel.NuGet.Operations
{
  /// <summary>
  /// Holds a package operation's notification. The short constructor makes it unhandled,
  /// informational and of no set context, buttons are copied to an array, failures carry the
  /// project name in their title, and ToString omits empty text.
  /// </summary>
  public sealed class NuGetNotification
  {
    public static readonly NuGetNotificationButton[] EmptyButtonsArray = new NuGetNotificationButton[0];

    public NuGetNotification(string title, string text, NuGetNotificationButton[] buttons)
      : this(title, text, NuGetNotificationStatus.HasNotBeenHandled, NuGetNotificationLevel.Informational, NuGetNotificationContext.NotSpecified, buttons) { }

    public NuGetNotification(string title, string message, NuGetNotificationStatus status, NuGetNotificationLevel level, NuGetNotificationContext context, IReadOnlyList<NuGetNotificationButton> buttons)
    {
      Title = title;
      Text = message;
      Status = status;
      Level = level;
      Context = context;
      Buttons = buttons.ToArray();
    }

    public string Title { get; }
    public string Text { get; }
    public string Message => Text;
    public NuGetNotificationStatus Status { get; }
    public NuGetNotificationLevel Level { get; }
    public NuGetNotificationContext Context { get; }
    public NuGetNotificationButton[] Buttons { get; }

    public static NuGetNotification GenerateBindingRedirectsSuccess() =>
      new NuGetNotification("Binding redirects generated", "", EmptyButtonsArray);

    public static NuGetNotification GenerateBindingRedirectsFailed(string projectName, string text, NuGetNotificationButton[] buttons) =>
      new NuGetNotification($"Binding redirects of {projectName} failed", text, buttons);

    public static NuGetNotification GenerateBindingRedirectsFailed(string projectName, Exception exception, NuGetNotificationButton[] buttons) =>
      GenerateBindingRedirectsFailed(projectName, exception.Message, buttons);

    public static NuGetNotification MigrateSuccess() =>
      new NuGetNotification("Migrated to PackageReference", "", EmptyButtonsArray);

    public static NuGetNotification MigrateFailed(string projectName, string text, NuGetNotificationButton[] buttons) =>
      new NuGetNotification($"Migration of {projectName} failed", text, buttons);

    public static NuGetNotification MigrateFailed(string projectName, Exception exception, NuGetNotificationButton[] buttons) =>
      MigrateFailed(projectName, exception.Message, buttons);

    public override string ToString() => Text.Length == 0 ? Title : $"{Title}: {Text}";
  }
}
