// Stand-in for the vendor platform's settings store: keeps the values written to it for each
// range and entry; an entry never written reads as the product's default (ContextRange.ProductDefaults),
// else the default settings' layer, else the default of its SettingsEntry. Properties
// bound to an entry follow it both ways. The application-wide values are kept in a file of the
// settings folder (GlobalSettings.xml), read when the store is created and written at each change;
// an indexed entry keeps one value for each index, stored as `Key[index]`.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using JetBrains.Application.Settings.Implementation;
using System.Xml.Linq;
using JetBrains.Application.Components;
using JetBrains.Application.Environment.Components;
using System.Linq.Expressions;
using System.Reflection;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Application.Parts;
using JetBrains.Util;

namespace JetBrains.Application.Settings
{
  [ShellComponent]
  public class SettingsStore : ISettingsStore
  {
    private readonly ConcurrentDictionary<(ContextRange, MemberInfo), object> myValues = new ConcurrentDictionary<(ContextRange, MemberInfo), object>();
    private readonly Signal<(ContextRange range, MemberInfo member)> myChanged = new Signal<(ContextRange, MemberInfo)>();
    private readonly ConcurrentDictionary<(ContextRange, MemberInfo), ConcurrentDictionary<object, object>> myIndexedEntries = new ConcurrentDictionary<(ContextRange, MemberInfo), ConcurrentDictionary<object, object>>();
    private readonly Dictionary<string, string> myStored = new Dictionary<string, string>();
    private readonly List<(ContextRange range, SettingsIndexedKey key, object index, object value)> myIndexed = new List<(ContextRange, SettingsIndexedKey, object, object)>();
    private readonly string myFile;
    private readonly List<IReadOnlyDictionary<string, string>> myInjected = new List<IReadOnlyDictionary<string, string>>();

    public SettingsStore(Optional<AnyProductSettingsLocation> location) : this(location, Array.Empty<IProvider<ISettingsStorageMountPoint>>()) { }

    public SettingsStore(Optional<AnyProductSettingsLocation> location, IEnumerable<IProvider<ISettingsStorageMountPoint>> mountPointProviders)
    {
      MountPoints = new SettingsStoreMountPoints(mountPointProviders);
      if (location.CanBeNull == null) return;
      myFile = location.CanBeNull.SettingsPath.Combine("GlobalSettings.xml").FullPath;
      if (!File.Exists(myFile)) return;
      foreach (var entry in XDocument.Load(myFile).Root!.Elements("Entry")) myStored[(string)entry.Attribute("Key")] = entry.Value;
    }

    private static string KeyOf(SettingsScalarEntry entry) => entry.Member.DeclaringType?.FullName + "." + entry.Member.Name;

    public IContextBoundSettingsStore BindToContextTransient(ContextRange range) => new Bound(this, range);

    public IContextBoundSettingsStore BindToContextTransient(ContextRange range, BindToContextFlags flags) => new Bound(this, range);

    public SettingsStoreMountPoints MountPoints { get; }

    public IContextBoundSettingsStore BindToMountPointsTransient(ImmutableContextBoundMountPoints mountPoints) => new MountPointsBoundSettingsStore(this, mountPoints);

    public SettingsStoreNestedTransaction CreateNestedTransaction(Lifetime lifetime, string name) => new SettingsStoreNestedTransaction();

    public SettingsSchema Schema => SettingsSchema.Instance;

    public void AdviseChange(Lifetime lifetime, SettingsKey key, Action action) =>
      myChanged.Advise(lifetime, changed => { if (changed.member.DeclaringType == key.KeyType || ParentOf(changed.member.DeclaringType) == key.KeyType) action(); });

    /// <summary>The parent key of an indexed key class (its changes are changes of the parent too).</summary>
    private static Type ParentOf(Type keyClass) => keyClass?.GetCustomAttribute<SettingsIndexedKeyAttribute>()?.Parent;

    /// <summary>
    /// Reads here never consult MountPoints: a value comes only from what this store itself holds,
    /// its file, its injected layers and the defaults. On the platform, the value of an entry comes
    /// from the settings storages mounted at the mount points that the context range selects.
    /// </summary>
    private object Read(ContextRange range, SettingsScalarEntry entry, Type type)
    {
      if (myValues.TryGetValue((range, entry.Member), out var value)) return value;
      lock (myStored)
        if (range == ContextRange.ApplicationWide && myStored.TryGetValue(KeyOf(entry), out var stored))
          return FromString(stored, type);
      lock (myInjected)
        foreach (var layer in range == ContextRange.ApplicationWide ? myInjected : new List<IReadOnlyDictionary<string, string>>())
          if (layer.TryGetValue(KeyOf(entry), out var injected)) return FromString(injected, type);
      if (range != ContextRange.ProductDefaults && myValues.TryGetValue((ContextRange.ProductDefaults, entry.Member), out var productDefault)) return productDefault;
      if (DefaultSettingsLayer.Instance.TryGetValue(entry, null, out var layered)) return layered;
      var defaultValue = entry.DefaultValue;
      return defaultValue == null ? (type.IsValueType ? Activator.CreateInstance(type) : null) : Convert.ChangeType(defaultValue, type);
    }

    internal static object FromString(string text, Type type) =>
      type.IsEnum ? Enum.Parse(type, text) : type == typeof(Guid) ? Guid.Parse(text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);

    private static string KeyOf(MemberInfo member) => member.DeclaringType?.FullName + "." + member.Name;

    /// <summary>Mounts a settings file (of this store's format) as a layer injected into the application-wide one: its values are read where that layer has none, the last injected first.</summary>
    public void InjectFileLayer(FileSystemPath file)
    {
      var values = XDocument.Load(file.FullPath).Root!.Elements("Entry").ToDictionary(entry => (string)entry.Attribute("Key"), entry => entry.Value);
      lock (myInjected) myInjected.Insert(0, values);
    }

    /// <summary>The scalar values written to the range (not its defaults), by their stored key (the key class's full name and the entry's name), as text.</summary>
    public IDictionary<string, string> WrittenValues(ContextRange range)
    {
      var values = new Dictionary<string, string>();
      if (range == ContextRange.ApplicationWide)
        lock (myStored)
          foreach (var (key, value) in myStored.Where(pair => !pair.Key.EndsWith("]", StringComparison.Ordinal))) values[key] = value;
      foreach (var ((written, member), value) in myValues)
        if (written == range) values[KeyOf(member)] = Convert.ToString(value, CultureInfo.InvariantCulture);
      return values;
    }

    private ConcurrentDictionary<object, object> Indexed(ContextRange range, MemberInfo member) =>
      myIndexedEntries.GetOrAdd((range, member), _ =>
      {
        var values = new ConcurrentDictionary<object, object>();
        if (range != ContextRange.ApplicationWide) return values;
        var types = (member is FieldInfo field ? field.FieldType : ((PropertyInfo)member).PropertyType).GetGenericArguments();
        var prefix = KeyOf(member) + "[";
        lock (myStored)
          foreach (var (key, value) in myStored)
            if (key.StartsWith(prefix, StringComparison.Ordinal) && key.EndsWith("]", StringComparison.Ordinal))
              values[FromString(key.Substring(prefix.Length, key.Length - prefix.Length - 1), types[0])] = FromString(value, types[1]);
        return values;
      });

    private void WriteIndexed(ContextRange range, MemberInfo member, object index, object value, bool remove)
    {
      var values = Indexed(range, member);
      if (remove ? !values.TryRemove(index, out _) : values.TryGetValue(index, out var old) && Equals(old, value)) return;
      if (!remove) values[index] = value;
      if (range == ContextRange.ApplicationWide && myFile != null)
        Save(KeyOf(member) + "[" + Convert.ToString(index, CultureInfo.InvariantCulture) + "]", remove ? null : Convert.ToString(value, CultureInfo.InvariantCulture));
      myChanged.Fire((range, member));
    }

    private void Write(ContextRange range, SettingsScalarEntry entry, object value)
    {
      if (myValues.TryGetValue((range, entry.Member), out var old) && Equals(old, value)) return;
      var unchanged = value != null && Equals(Read(range, entry, value.GetType()), value);
      myValues[(range, entry.Member)] = value;
      if (unchanged) return;
      if (range == ContextRange.ApplicationWide && myFile != null) Save(KeyOf(entry), Convert.ToString(value, CultureInfo.InvariantCulture));
      myChanged.Fire((range, entry.Member));
    }

    private void Save(string key, string value)
    {
      lock (myStored)
      {
        if (value == null) myStored.Remove(key);
        else myStored[key] = value;
        Directory.CreateDirectory(Path.GetDirectoryName(myFile)!);
        // Written beside the file and moved over it, so that a store reading it meanwhile sees it whole.
        var written = myFile + "." + Guid.NewGuid().ToString("N");
        new XDocument(new XElement("Settings", myStored.OrderBy(e => e.Key, StringComparer.Ordinal)
          .Select(e => new XElement("Entry", new XAttribute("Key", e.Key), e.Value)))).Save(written);
        File.Move(written, myFile, true);
      }
    }

    private object ReadIndexed(ContextRange range, SettingsIndexedEntry entry, object index) =>
      Indexed(range, entry.Member).TryGetValue(index, out var value) ? value
      : DefaultSettingsLayer.Instance.TryGetValue(entry, index, out var layered) ? layered : null;

    private IDictionary<object, object> EnumIndexed(ContextRange range, SettingsIndexedEntry entry)
    {
      var values = DefaultSettingsLayer.Instance.GetIndexedValues(entry).ToDictionary(pair => pair.Key, pair => pair.Value);
      foreach (var pair in Indexed(range, entry.Member)) values[pair.Key] = pair.Value;
      return values;
    }

    private static SettingsEntry EntryOf(MemberInfo member) =>
      member.IsDefined(typeof(SettingsIndexedEntryAttribute), false) ? new SettingsIndexedEntry(member) : new SettingsScalarEntry(member);

    private void ChangeIndexed(ContextRange range, SettingsIndexedKey key, object index, object value, bool remove)
    {
      lock (myIndexed)
      {
        myIndexed.RemoveAll(e => e.range == range && e.key.Equals(key) && Equals(e.index, index));
        if (!remove) myIndexed.Add((range, key, index, value));
      }
      var member = key.KeyClass.GetMembers().FirstOrDefault(m => m is FieldInfo || m is PropertyInfo);
      if (member != null) myChanged.Fire((range, member));
    }

    private sealed class Bound : IContextBoundSettingsStoreImplementation
    {
      private readonly SettingsStore myStore;
      private readonly ContextRange myRange;

      public Bound(SettingsStore store, ContextRange range)
      {
        myStore = store;
        myRange = range;
      }

      public SettingsSchema Schema => SettingsSchema.Instance;
      public ISettingsStore SettingsStore => myStore;

      public TValue GetValue<TKey, TValue>(Expression<Func<TKey, TValue>> entry) =>
        (TValue)myStore.Read(myRange, Schema.GetScalarEntry(entry), typeof(TValue));

      public void SetValue<TKey, TValue>(Expression<Func<TKey, TValue>> entry, TValue value) =>
        myStore.Write(myRange, Schema.GetScalarEntry(entry), value);

      public TValue GetIndexedValue<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry, TIndex index) =>
        myStore.ReadIndexed(myRange, Schema.GetIndexedEntry(entry), index) is TValue value ? value : default;

      public IDictionary<object, object> EnumIndexedValues(SettingsIndexedEntry entry) => myStore.EnumIndexed(myRange, entry);

      public ISource<SettingsStoreChangeArgs> Changed => new ChangedSource(myStore, myRange);

      public IDictionary<TIndex, TValue> EnumIndexedValues<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry) =>
        myStore.Indexed(myRange, Schema.GetIndexedEntryMember(entry)).ToDictionary(pair => (TIndex)pair.Key, pair => (TValue)pair.Value);

      public void SetIndexedValue<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry, TIndex index, TValue value) =>
        myStore.WriteIndexed(myRange, Schema.GetIndexedEntryMember(entry), index, value, false);

      public void RemoveIndexedValue<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry, TIndex index) =>
        myStore.WriteIndexed(myRange, Schema.GetIndexedEntryMember(entry), index, null, true);

      public object GetValue(SettingsScalarEntry entry) =>
        myStore.Read(myRange, entry, entry.Member is System.Reflection.FieldInfo field ? field.FieldType : ((System.Reflection.PropertyInfo)entry.Member).PropertyType);

      public IEnumerable<Pair<TIndex, TKey>> EnumIndexedKeys<TIndex, TKey>(SettingsIndexedKey key)
      {
        lock (myStore.myIndexed)
          return myStore.myIndexed.Where(e => e.range == myRange && e.key.Equals(key)).Select(e => Pair.Of((TIndex)e.index, (TKey)e.value)).ToList();
      }

      public void CreateIndexedKey(SettingsIndexedKey key, IDictionary<SettingsKey, object> indices) =>
        myStore.ChangeIndexed(myRange, key, indices[key], Activator.CreateInstance(key.KeyClass), false);

      public void DeleteIndexedKey(SettingsIndexedKey key, IDictionary<SettingsKey, object> indices) =>
        myStore.ChangeIndexed(myRange, key, indices[key], null, true);

      public void SetKey<TKey>(SettingsIndexedKey key, TKey value, IDictionary<SettingsKey, object> indices) =>
        myStore.ChangeIndexed(myRange, key, indices[key], value, false);

      public void SetBinding<T>(Lifetime lifetime, SettingsScalarEntry entry, IProperty<T> property)
      {
        property.Value = (T)myStore.Read(myRange, entry, typeof(T));
        property.Change.Advise(lifetime, args =>
        {
          if (args.HasNew) myStore.Write(myRange, entry, args.New);
        });
        myStore.myChanged.Advise(lifetime, changed =>
        {
          if (changed.range == myRange && changed.member == entry.Member) property.Value = (T)myStore.Read(myRange, entry, typeof(T));
        });
      }
    }
  
    private sealed class ChangedSource : ISource<SettingsStoreChangeArgs>
    {
      private readonly SettingsStore myStore;
      private readonly ContextRange myRange;

      public ChangedSource(SettingsStore store, ContextRange range)
      {
        myStore = store;
        myRange = range;
      }

      public void Advise(Lifetime lifetime, Action<SettingsStoreChangeArgs> handler) =>
        myStore.myChanged.Advise(lifetime, changed =>
        {
          if (changed.range == myRange) handler(new SettingsStoreChangeArgs(new[] { EntryOf(changed.member) }));
        });
    }
  }
}
