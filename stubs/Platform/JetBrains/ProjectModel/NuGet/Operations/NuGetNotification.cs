<<<<<<< HEAD
// Stand-in for the vendor platform's NuGetNotification: what the IDE tells the user of a package
// operation's outcome, with the buttons it offers.
using System;
=======
// Stand-in for the vendor platform's NuGetNotification: a notification of the NuGet support.
using System.Collections.Generic;
>>>>>>> task-005d

namespace JetBrains.ProjectModel.NuGet.Operations
{
  public sealed class NuGetNotification
  {
<<<<<<< HEAD
    public static readonly NuGetNotificationButton[] EmptyButtonsArray = new NuGetNotificationButton[0];

    public NuGetNotification(string title, string text, NuGetNotificationButton[] buttons)
    {
      Title = title;
      Text = text;
=======
    public NuGetNotification(string title, string message, NuGetNotificationStatus status, NuGetNotificationLevel level, NuGetNotificationContext context, IReadOnlyList<NuGetNotificationButton> buttons)
    {
      Title = title;
      Message = message;
      Status = status;
      Level = level;
      Context = context;
>>>>>>> task-005d
      Buttons = buttons;
    }

    public string Title { get; }
<<<<<<< HEAD
    public string Text { get; }
    public NuGetNotificationButton[] Buttons { get; }

    public static NuGetNotification GenerateBindingRedirectsSuccess() =>
      new NuGetNotification("Binding redirects generated", "", EmptyButtonsArray);

    public static NuGetNotification GenerateBindingRedirectsFailed(string projectName, string text, NuGetNotificationButton[] buttons) =>
      new NuGetNotification($"Binding redirects of {projectName} failed", text, buttons);

    public static NuGetNotification GenerateBindingRedirectsFailed(string projectName, Exception exception, NuGetNotificationButton[] buttons) =>
      GenerateBindingRedirectsFailed(projectName, exception.Message, buttons);

    public override string ToString() => Text.Length == 0 ? Title : $"{Title}: {Text}";
=======
    public string Message { get; }
    public NuGetNotificationStatus Status { get; }
    public NuGetNotificationLevel Level { get; }
    public NuGetNotificationContext Context { get; }
    public IReadOnlyList<NuGetNotificationButton> Buttons { get; }
>>>>>>> task-005d
  }
}
