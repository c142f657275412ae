// Stand-in for the vendor platform's CopySettingsDialogModel: reads a source's settings into a tree of
// their keys, and writes the values of the keys checked to a settings file (in the stand-in store's
// format) or to a layer. A source that cannot be read gives the error instead of the tree.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml.Linq;
using JetBrains.Application.Communication;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.Storage.DefaultBody;
using JetBrains.Application.Settings.UserInterface;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Application.UI.Settings.ImportExport.Model
{
  public class CopySettingsDialogModel
  {
    public CopySettingsDialogModel(Lifetime lifetime, SettingsSourceModel source, bool isImport, IThreading threading,
      WebProxySettingsReader webProxySettingsReader, InternKeyPathComponent interned)
    {
      try
      {
        Tree.RootItems.Value = source.ReadValues()
          .Select(pair => (member: MemberOf(pair.Key), pair))
          .Where(entry => entry.member != null)
          .GroupBy(entry => entry.member.DeclaringType)
          .Select(key => new SettingsSnapshotTreeModel.ItemModel(new SettingsKey(key.Key), key.ToDictionary(entry => entry.pair.Key, entry => entry.pair.Value)))
          .ToList();
      }
      catch (Exception e)
      {
        Error.Value = e;
      }
    }

    public SettingsSnapshotTreeModel Tree { get; } = new SettingsSnapshotTreeModel();
    public IProperty<Exception> Error { get; } = new Property<Exception>("Error");

    /// <summary>Writes the values of the checked keys to the file.</summary>
    public void WriteToFile(FileSystemPath file) =>
      new XDocument(new XElement("Settings", Selected().SelectMany(item => item.Values).OrderBy(pair => pair.Key, StringComparer.Ordinal)
        .Select(pair => new XElement("Entry", new XAttribute("Key", pair.Key), pair.Value)))).Save(file.FullPath);

    /// <summary>Writes the values of the checked keys to the layer.</summary>
    public void WriteToLayer(UserFriendlySettingsLayer layer)
    {
      foreach (var (key, value) in Selected().SelectMany(item => item.Values))
      {
        var member = MemberOf(key);
        var type = member is FieldInfo field ? field.FieldType : ((PropertyInfo)member).PropertyType;
        var parameter = Expression.Parameter(member.DeclaringType!);
        var entry = Expression.Lambda(Expression.MakeMemberAccess(parameter, member), parameter);
        typeof(IContextBoundSettingsStore).GetMethod(nameof(IContextBoundSettingsStore.SetValue))!.MakeGenericMethod(member.DeclaringType, type)
          .Invoke(layer.SettingsStoreContext, new[] { entry, SettingsStore.FromString(value, type) });
      }
    }

    private IEnumerable<SettingsSnapshotTreeModel.ItemModel> Selected()
    {
      var pending = new Stack<SettingsSnapshotTreeModel.ItemModel>(Tree.RootItems.Value ?? new List<SettingsSnapshotTreeModel.ItemModel>());
      while (pending.Count > 0)
      {
        var item = pending.Pop();
        if (item.IsSelected.Value) yield return item;
        foreach (var child in item.Children) pending.Push(child);
      }
    }

    /// <summary>The settings entry that a stored key names, in the loaded assemblies; null where none does.</summary>
    private static MemberInfo MemberOf(string key)
    {
      var dot = key.LastIndexOf('.');
      if (dot < 0) return null;
      var typeName = key.Substring(0, dot);
      var keyClass = AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetType(typeName)).FirstOrDefault(type => type != null);
      if (keyClass == null || !keyClass.IsDefined(typeof(SettingsKeyAttribute), false)) return null;
      return keyClass.GetMember(key.Substring(dot + 1)).FirstOrDefault(member => member.IsDefined(typeof(SettingsEntryAttribute), false));
    }
  }
}
