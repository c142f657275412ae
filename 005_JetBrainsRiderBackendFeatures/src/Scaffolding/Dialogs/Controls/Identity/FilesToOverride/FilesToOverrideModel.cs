/*
 * Models the choice of which existing files to override. It holds an override flag that starts
 * false and an observable list of file entries that starts empty. Each FileToOverrideElement is a
 * tree node with its own child list and a Selected flag that starts false, both created against
 * the lifetime passed in. Its name, value, icon and expand and leaf flags are fixed at
 * construction.
 */
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.UI.Icons;
#nullable enable

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.Identity.FilesToOverride;

public class FilesToOverrideModel
{
  public IProperty<bool> OverrideExistingFiles { get; }

  public ListEvents<FileToOverrideElement> FileToOverrideElements { get; }

  public FilesToOverrideModel()
  {
    OverrideExistingFiles = new Property<bool>("OverrideExistingFiles", false);
    FileToOverrideElements = new ListEvents<FileToOverrideElement>("FileToOverrideElements", new List<FileToOverrideElement>(), true);
  }
}

public class FileToOverrideElement
{
  public IListEvents<FileToOverrideElement> Children { get; }

  public IProperty<bool> Selected { get; }

  public string Name { get; }

  public string Value { get; }

  public IconId? IconId { get; }

  public bool IsExpanded { get; }

  public bool IsLeaf { get; }

  public FileToOverrideElement(Lifetime lifetime, string name, string value, bool isExpanded, bool isLeaf, IconId? iconId)
  {
    Selected = new Property<bool>(lifetime, "FileToOverrideElement.Selected", false);
    // The child list's name is built from the node's name, so nodes with different names get
    // differently named lists.
    Children = new ListEvents<FileToOverrideElement>(lifetime, $"FileToOverrideElement.{name}");
    Name = name;
    Value = value;
    IsExpanded = isExpanded;
    IsLeaf = isLeaf;
    IconId = iconId;
  }
}
