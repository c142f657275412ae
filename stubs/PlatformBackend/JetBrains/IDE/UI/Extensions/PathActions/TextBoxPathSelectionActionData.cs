// Stand-in for the vendor platform's TextBoxPathSelectionActionData: a path of a text box that the
// IDE's dialog of files can pick, and the rules that it is checked by.
using System;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.DataFlow;
using JetBrains.IDE.UI.Extensions.Validation;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;

namespace JetBrains.IDE.UI.Extensions.PathActions
{
  public sealed class TextBoxPathSelectionActionData
  {
    public TextBoxPathSelectionActionData(IProperty<string> path, BeInvalidValuePropagation propagation,
      BrowsePathOptions options = BrowsePathOptions.File,
      (Func<FileSystemPath, bool> Rule, ValidationStates State)[] validationRules = null)
    {
      Path = path;
      Options = options;
      ValidationRules = validationRules ?? Array.Empty<(Func<FileSystemPath, bool>, ValidationStates)>();
    }

    public IProperty<string> Path { get; }
    public BrowsePathOptions Options { get; }
    public (Func<FileSystemPath, bool> Rule, ValidationStates State)[] ValidationRules { get; }
  }
}
