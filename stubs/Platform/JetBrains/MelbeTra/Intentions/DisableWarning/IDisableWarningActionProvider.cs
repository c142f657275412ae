// Stand-in for the vendor platform's IDisableWarningActionProvider: a language's actions that disable the warning of a
// highlighting in a range of a source file, placed under an anchor.
using System.Collections.Generic;
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Feature.Services.Intentions;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Intentions.DisableWarning
{
  public interface IDisableWarningActionProvider
  {
    IEnumerable<IIntentionAction> GetActions(IHighlighting highlighting, DocumentRange highlightingRange, IPsiSourceFile sourceFile, IAnchor anchor);
  }
}
