// Stand-in for the vendor platform's settings layer of a project, shared with everyone who has the
// project: its values live in a file beside the project file (<project file>.DotSettings, an entry a
// value); an entry never written reads as the default of its SettingsEntry.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml.Linq;
using JetBrains.Application.Settings;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.ProjectModel.Settings.Storages
{
  public sealed class ProjectSettingsStore : IContextBoundSettingsStore
  {
    private readonly string myFile;

    public ProjectSettingsStore(string file) { myFile = file; }

    public SettingsSchema Schema => SettingsSchema.Instance;

    /// <summary>None: the project's layer is bound from no store of the shell.</summary>
    public ISettingsStore SettingsStore => null;

    private readonly JetBrains.Collections.Viewable.Signal<SettingsStoreChangeArgs> myChanged = new JetBrains.Collections.Viewable.Signal<SettingsStoreChangeArgs>();
    public JetBrains.Collections.Viewable.ISource<SettingsStoreChangeArgs> Changed => myChanged;

    private static string KeyOf(SettingsScalarEntry entry) => entry.Member.DeclaringType?.FullName + "." + entry.Member.Name;

    private static Type TypeOf(SettingsScalarEntry entry) => entry.Member is FieldInfo field ? field.FieldType : ((PropertyInfo)entry.Member).PropertyType;

    private Dictionary<string, string> Load() =>
      File.Exists(myFile) ? XDocument.Load(myFile).Root!.Elements("Entry").ToDictionary(e => (string)e.Attribute("Key"), e => e.Value) : new Dictionary<string, string>();

    public object GetValue(SettingsScalarEntry entry)
    {
      var type = TypeOf(entry);
      if (Load().TryGetValue(KeyOf(entry), out var stored))
        return type.IsEnum ? Enum.Parse(type, stored) : Convert.ChangeType(stored, type, CultureInfo.InvariantCulture);
      var defaultValue = entry.DefaultValue;
      return defaultValue == null ? (type.IsValueType ? Activator.CreateInstance(type) : null) : Convert.ChangeType(defaultValue, type);
    }

    public TValue GetValue<TKey, TValue>(Expression<Func<TKey, TValue>> entry) => (TValue)GetValue(Schema.GetScalarEntry(entry));

    public void SetValue<TKey, TValue>(Expression<Func<TKey, TValue>> entry, TValue value)
    {
      var values = Load();
      values[KeyOf(Schema.GetScalarEntry(entry))] = Convert.ToString(value, CultureInfo.InvariantCulture);
      new XDocument(new XElement("Settings", values.OrderBy(e => e.Key, StringComparer.Ordinal)
        .Select(e => new XElement("Entry", new XAttribute("Key", e.Key), e.Value)))).Save(myFile);
      myChanged.Fire(new SettingsStoreChangeArgs(new SettingsEntry[] { Schema.GetScalarEntry(entry) }));
    }

    /// <summary>
    /// This stub ignores the lifetime and copies the stored value into the property once, so later
    /// writes to the entry do not reach the property, and changes to the property are not written
    /// back. The platform's settings store keeps the property and the entry in sync for the whole
    /// lifetime.
    /// </summary>
    public void SetBinding<T>(Lifetime lifetime, SettingsScalarEntry entry, IProperty<T> property) => property.Value = (T)GetValue(entry);

    public IDictionary<TIndex, TValue> EnumIndexedValues<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry) =>
      new Dictionary<TIndex, TValue>();

    public TValue GetIndexedValue<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry, TIndex index) => default;

    public IDictionary<object, object> EnumIndexedValues(SettingsIndexedEntry entry) => new Dictionary<object, object>();

    public void SetIndexedValue<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry, TIndex index, TValue value) =>
      throw new NotSupportedException("A project's settings hold no indexed entries");

    public void RemoveIndexedValue<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry, TIndex index) { }

    public IEnumerable<Pair<TIndex, TKey>> EnumIndexedKeys<TIndex, TKey>(SettingsIndexedKey key) => Enumerable.Empty<Pair<TIndex, TKey>>();

    public void CreateIndexedKey(SettingsIndexedKey key, IDictionary<SettingsKey, object> indices) =>
      throw new NotSupportedException("A project's settings hold no indexed keys");

    public void DeleteIndexedKey(SettingsIndexedKey key, IDictionary<SettingsKey, object> indices) { }

    public void SetKey<TKey>(SettingsIndexedKey key, TKey value, IDictionary<SettingsKey, object> indices) =>
      throw new NotSupportedException("A project's settings hold no indexed keys");
  }
}
