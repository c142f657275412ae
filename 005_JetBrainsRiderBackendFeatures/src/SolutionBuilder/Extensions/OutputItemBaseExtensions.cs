/*
 * Converts a platform output item into its protocol form and maps its event and output kinds
 * through the ToTx extensions.
 */
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Platform.BuildEvents;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder.Extensions
{
  internal static class OutputItemBaseExtensions
  {
    public static TxOutputItemBase ToTx([NotNull] this OutputItemBase buildEvent)
    {
      switch (buildEvent)
      {
        case OutputBuildEventReference outputBuildEventReference:
          return new TxOutputBuildEventReference(
            outputBuildEventReference.Offset,
            outputBuildEventReference.EventKind.ToTx(),
            outputBuildEventReference.LinesCount,
            outputBuildEventReference.OutKind.ToTx(),
            outputBuildEventReference.ProjectId);
        case OutputItemWithMessage itemWithMessage:
          return new TxOutputItemWithMessage(
            itemWithMessage.Message,
            itemWithMessage.OutKind.ToTx(),
            itemWithMessage.ProjectId);
      }

      // For an unknown item type the assertion reports the type and the item. If execution
      // continues, an info message with the same text is returned, so the caller still receives an
      // item.
      var faillMessage = $"Unknown output event. type {buildEvent.GetType()}. event {buildEvent}";
      Assertion.Fail(faillMessage);

      return new TxOutputItemWithMessage(faillMessage, TxOutputKind.Info, null);
    }
  }
}
