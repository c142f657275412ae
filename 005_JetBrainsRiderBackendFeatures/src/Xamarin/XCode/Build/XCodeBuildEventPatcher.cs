/*
 * Rewrites one kind of build message and returns every other event unchanged. An event qualifies
 * when its file path ends in the shared Xamarin targets file name and its message mentions Xcode,
 * Visual Studio and a "(". Such a message gets Rider in place of Visual Studio, and everything
 * from its first "(" onward is replaced by a pointer to Rider's Apple Platforms settings.
 */
using System;
using JetBrains.Application;
using JetBrains.Rider.Backend.Features.SolutionBuilder;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.Build
{
  [ShellComponent]
  public class XCodeBuildEventPatcher : IBuildEventPatcher
  {
    public BuildEvent Patch(BuildEvent buildEvent)
    {
      var filePath = buildEvent.FilePath;
      var message = buildEvent.Message;

      if (
        filePath != null &&
        message != null &&
        filePath.EndsWith("Xamarin.Shared.targets", StringComparison.OrdinalIgnoreCase) &&
        message.Contains("Xcode") &&
        message.Contains("Visual Studio") &&
        message.Contains("(")
      )
      {
        message = message.Replace("Visual Studio", "Rider");
        // The cut is made after the name swap, and the earlier "(" check keeps IndexOf from
        // returning -1.
        message = message.Substring(0, message.IndexOf('('));
        message +=
          "(Preferences | Build, Execution, Deployment | Apple Platforms).";

        return buildEvent.ChangeMessage(message);
      }

      return buildEvent;
    }
  }
}
