// Stand-in for the vendor platform's node of a file in the resource files' editor's tree of files.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.UI.TreeModels.New;
using JetBrains.DataFlow;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.I18n.Services.ResxEditor
{
  public class ResxEditorFileNode : ITreeModelNode
  {
    public ResxEditorFileNode(ResxEditorFile file)
    {
      DataValue = file;
      RichText = new Property<RichText>("ResxEditorFileNode.RichText", new RichText(file.Name));
    }

    public object DataValue { get; }
    public ITreeModelNode Parent => null;
    IUnitTestTreeNode IUnitTestTreeNode.Parent => null;
    public IEnumerable<ITreeModelNode> Children => Enumerable.Empty<ITreeModelNode>();
    IEnumerable<IUnitTestTreeNode> IUnitTestTreeNode.Children => Children;
    public bool IsDisposed => false;
    public UnitTestViewModel ViewModel => null;
    public IProperty<RichText> RichText { get; }
    public IProperty<IconId> EntityIcon { get; } = new Property<IconId>("ResxEditorFileNode.EntityIcon");
    public LazyNodeValue<int> TestsCount => null;

    public bool IsDataValueOfType<T>(out T value)
    {
      value = DataValue is T typed ? typed : default;
      return DataValue is T;
    }

    public override string ToString() => ((ResxEditorFile)DataValue).Key.ToString();
  }
}
