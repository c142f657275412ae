// Stand-in for the vendor platform's SettingsFileLive: a settings file of indexed keys that is read
// when it is opened and written whole at each Flush and when its lifetime ends. Each key stands under its
// key class's name and index (below the keys of its parent indices); an entry whose value was never
// set reads as its SettingsEntry's default. Each change is told through Changed, with the keys it
// added, changed (and which of their entries) or removed.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Application.Settings
{
  public sealed class SettingsFileLive
  {
    private readonly FileSystemPath myPath;
    private readonly object myLock = new object();
    private readonly Dictionary<string, Record> myKeys = new Dictionary<string, Record>();
    private readonly Signal<SettingsStoreChangeArgs> myChanged = new Signal<SettingsStoreChangeArgs>();

    private sealed class Record
    {
      public string KeyName;
      public object Index;
      public string ParentPath;
      public Dictionary<string, string> Values = new Dictionary<string, string>();
    }

    public SettingsFileLive(FileSystemPath path, Lifetime lifetime)
    {
      myPath = path;
      if (path.ExistsFile)
        foreach (var key in XDocument.Load(path.FullPath).Root.Elements("Key"))
        {
          var record = new Record { KeyName = (string)key.Attribute("Name"), Index = (string)key.Attribute("Index"), ParentPath = (string)key.Attribute("Parent") ?? "" };
          foreach (var entry in key.Elements("Entry")) record.Values[(string)entry.Attribute("Name")] = (string)entry.Attribute("Value");
          myKeys[PathOf(record.ParentPath, record.KeyName, record.Index)] = record;
        }
      lifetime.OnTermination(Flush);
    }

    public ISignal<SettingsStoreChangeArgs> Changed => myChanged;

    public void Flush()
    {
      XElement root;
      lock (myLock)
        root = new XElement("SettingsFileLive", myKeys.Values.Select(record => new XElement("Key",
          new XAttribute("Name", record.KeyName), new XAttribute("Index", record.Index.ToString()), new XAttribute("Parent", record.ParentPath),
          record.Values.Where(value => value.Value != null).Select(value => new XElement("Entry", new XAttribute("Name", value.Key), new XAttribute("Value", value.Value))))));
      myPath.Directory.CreateDirectory();
      // Written beside the file and moved over it, so that another reader of the file never sees it half written.
      var written = myPath.FullPath + "." + Guid.NewGuid().ToString("N");
      root.Save(written);
      System.IO.File.Move(written, myPath.FullPath, true);
    }

    public IIndexedKey<TKey> CreateIndexedKey<TKey>(object index, IDictionary<Type, object> parentIndex = null) where TKey : class, new() =>
      new IndexedKey<TKey>(this, index, ParentPathOf(parentIndex));

    public IIndexedKey<TKey> GetKey<TKey>(object index, IDictionary<Type, object> parentIndex = null) where TKey : class, new() =>
      CreateIndexedKey<TKey>(index, parentIndex);

    public bool IsIndexedKeyDefined<TKey>(object index, IDictionary<Type, object> parentIndex = null)
    {
      lock (myLock) return myKeys.ContainsKey(PathOf(ParentPathOf(parentIndex), typeof(TKey).Name, index));
    }

    public void DeleteIndexedKey<TKey>(object index, IDictionary<Type, object> parentIndex = null) =>
      Delete(PathOf(ParentPathOf(parentIndex), typeof(TKey).Name, index));

    public IEnumerable<IIndexedKey<TKey>> GetAllKeys<TKey>(IDictionary<Type, object> parentIndex = null) where TKey : class, new()
    {
      var parentPath = ParentPathOf(parentIndex);
      lock (myLock)
        return myKeys.Values.Where(record => record.KeyName == typeof(TKey).Name && record.ParentPath == parentPath)
          .Select(record => (IIndexedKey<TKey>)new IndexedKey<TKey>(this, record.Index, parentPath)).ToList();
    }

    public IEnumerable<TKey> GetAllEntries<TKey>(IDictionary<Type, object> parentIndex = null, bool includeDefaults = false) where TKey : class, new() =>
      GetAllKeys<TKey>(parentIndex).Select(key => key.GetEntry()).ToList();

    private static string Segment(string keyName, object index) => keyName + "[" + index + "]";

    private static string PathOf(string parentPath, string keyName, object index) =>
      parentPath.Length == 0 ? Segment(keyName, index) : parentPath + "/" + Segment(keyName, index);

    private static string ParentPathOf(IDictionary<Type, object> parentIndex) =>
      parentIndex == null ? "" : string.Join("/", parentIndex.OrderBy(parent => parent.Key.Name, StringComparer.Ordinal).Select(parent => Segment(parent.Key.Name, parent.Value)));

    private static IEnumerable<MemberInfo> EntriesOf(Type keyType) =>
      keyType.GetFields(BindingFlags.Public | BindingFlags.Instance).Cast<MemberInfo>()
        .Concat(keyType.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(property => property.CanWrite));

    private static Type TypeOf(MemberInfo member) => member is FieldInfo field ? field.FieldType : ((PropertyInfo)member).PropertyType;

    private static object Get(MemberInfo member, object entry) => member is FieldInfo field ? field.GetValue(entry) : ((PropertyInfo)member).GetValue(entry);

    private static void Set(MemberInfo member, object entry, object value)
    {
      if (member is FieldInfo field) field.SetValue(entry, value);
      else ((PropertyInfo)member).SetValue(entry, value);
    }

    private static string ToText(object value) => value switch
    {
      null => null,
      FileSystemPath path => path.FullPath,
      DateTime time => time.ToString("o", CultureInfo.InvariantCulture),
      _ => TypeDescriptor.GetConverter(value.GetType()).ConvertToInvariantString(value)
    };

    private static object FromText(MemberInfo member, string text)
    {
      var type = TypeOf(member);
      if (text == null)
      {
        var defaultValue = member.GetCustomAttribute<SettingsEntryAttribute>()?.DefaultValue;
        return defaultValue != null && type.IsInstanceOfType(defaultValue) ? defaultValue : type.IsValueType ? Activator.CreateInstance(type) : null;
      }
      if (type == typeof(FileSystemPath)) return FileSystemPath.Parse(text);
      if (type == typeof(DateTime)) return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
      return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
    }

    private object Read(string path, MemberInfo member)
    {
      string text = null;
      lock (myLock)
        if (myKeys.TryGetValue(path, out var record)) record.Values.TryGetValue(member.Name, out text);
      return FromText(member, text);
    }

    /// <summary>Writes the given entries of a key (defining it when it was not) and tells which changed.</summary>
    private void Write(string path, string keyName, object index, string parentPath, IEnumerable<(MemberInfo member, object value)> values)
    {
      SettingsStoreChangeArgs.SettingsKeyInstance change;
      lock (myLock)
      {
        var added = !myKeys.TryGetValue(path, out var record);
        if (added) myKeys[path] = record = new Record { KeyName = keyName, Index = index, ParentPath = parentPath };
        var changed = new List<SettingsStoreChangeArgs.SettingsEntryInstance>();
        foreach (var (member, value) in values)
        {
          var text = ToText(value);
          record.Values.TryGetValue(member.Name, out var old);
          if (old == text) continue;
          record.Values[member.Name] = text;
          changed.Add(new SettingsStoreChangeArgs.SettingsEntryInstance(new SettingsScalarEntry(member)));
        }
        if (!added && changed.Count == 0) return;
        change = new SettingsStoreChangeArgs.SettingsKeyInstance(added ? SettingsStoreChangeArgs.KeyChangeKind.Added : SettingsStoreChangeArgs.KeyChangeKind.Changed, keyName, index, changed);
      }
      myChanged.Fire(new SettingsStoreChangeArgs(change.Entries.Select(entry => (SettingsEntry)entry.SettingsEntry).ToList(), new[] { change }));
    }

    /// <summary>Deletes the key and the keys below it.</summary>
    private void Delete(string path)
    {
      List<Record> removed;
      lock (myLock)
      {
        removed = myKeys.Where(pair => pair.Key == path || pair.Value.ParentPath == path || pair.Value.ParentPath.StartsWith(path + "/", StringComparison.Ordinal))
          .Select(pair => pair.Value).ToList();
        foreach (var record in removed) myKeys.Remove(PathOf(record.ParentPath, record.KeyName, record.Index));
      }
      if (removed.Count == 0) return;
      myChanged.Fire(new SettingsStoreChangeArgs(Array.Empty<SettingsEntry>(), removed.Select(record =>
        new SettingsStoreChangeArgs.SettingsKeyInstance(SettingsStoreChangeArgs.KeyChangeKind.Removed, record.KeyName, record.Index, Array.Empty<SettingsStoreChangeArgs.SettingsEntryInstance>())).ToList()));
    }

    private sealed class IndexedKey<TKey> : IIndexedKey<TKey> where TKey : class, new()
    {
      private readonly SettingsFileLive myFile;
      private readonly object myIndex;
      private readonly string myParentPath;
      private readonly string myPath;

      public IndexedKey(SettingsFileLive file, object index, string parentPath)
      {
        myFile = file;
        myIndex = index;
        myParentPath = parentPath;
        myPath = PathOf(parentPath, typeof(TKey).Name, index);
      }

      public TKey GetEntry()
      {
        var entry = new TKey();
        foreach (var member in EntriesOf(typeof(TKey))) Set(member, entry, myFile.Read(myPath, member));
        return entry;
      }

      public void SetEntry(TKey entry) =>
        myFile.Write(myPath, typeof(TKey).Name, myIndex, myParentPath, EntriesOf(typeof(TKey)).Select(member => (member, Get(member, entry))).ToList());

      public TIndex GetIndex<TIndex>() => (TIndex)myIndex;

      public void Delete() => myFile.Delete(myPath);

      public IProperty<TValue> GetProperty<TValue>(Expression<Func<TKey, TValue>> entry, Lifetime lifetime)
      {
        var member = ((MemberExpression)entry.Body).Member;
        var property = new Property<TValue>(lifetime, member.Name, (TValue)myFile.Read(myPath, member));
        myFile.myChanged.Advise(lifetime, args =>
        {
          if (args.KeyInstances.Any(key => key.Kind != SettingsStoreChangeArgs.KeyChangeKind.Removed && PathOf(myParentPath, key.KeyName, key.TryGetIndexValue()) == myPath
                                           && key.Entries.Any(changed => changed.SettingsEntry.Member == member)))
            property.Value = (TValue)myFile.Read(myPath, member);
        });
        property.Change.Advise(lifetime, args =>
        {
          if (args.HasOld) myFile.Write(myPath, typeof(TKey).Name, myIndex, myParentPath, new[] { (member, (object)args.New) });
        });
        return property;
      }
    }
  }
}
