// Stand-in for the vendor platform's persistent sorted map: entries ordered by their marshalled key
// bytes, written through to one file at each change (a new file is written, then moved over the old
// one) and read back when the map is opened again. Without a file the map lives in memory only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Serialization;
using JetBrains.Util.PersistentMap;

namespace JetBrains.Application.PersistentMap
{
  public sealed class PersistentSortedMap<TKey, TValue> : IPersistentSortedMap<TKey, TValue>
  {
    private readonly string myFile;
    private readonly IUnsafeMarshaller<TKey> myKeyMarshaller;
    private readonly IUnsafeMarshaller<TValue> myValueMarshaller;
    private readonly SortedDictionary<byte[], KeyValuePair<TKey, TValue>> myEntries = new SortedDictionary<byte[], KeyValuePair<TKey, TValue>>(ByteComparer.Instance);

    public PersistentSortedMap(string file, IUnsafeMarshaller<TKey> keyMarshaller, IUnsafeMarshaller<TValue> valueMarshaller)
    {
      myFile = file;
      myKeyMarshaller = keyMarshaller;
      myValueMarshaller = valueMarshaller;
      if (myFile == null || !File.Exists(myFile))
        return;
      var reader = new UnsafeReader(File.ReadAllBytes(myFile));
      while (reader.HasMore)
      {
        var key = myKeyMarshaller.Unmarshal(new UnsafeReader(reader.ReadByteArray()));
        var value = myValueMarshaller.Unmarshal(new UnsafeReader(reader.ReadByteArray()));
        myEntries[KeyBytes(key)] = new KeyValuePair<TKey, TValue>(key, value);
      }
    }

    private byte[] KeyBytes(TKey key)
    {
      var writer = new UnsafeWriter();
      myKeyMarshaller.Marshal(writer, key);
      return writer.ToArray();
    }

    private void Save()
    {
      if (myFile == null)
        return;
      var writer = new UnsafeWriter();
      foreach (var entry in myEntries)
      {
        writer.Write(entry.Key);
        var value = new UnsafeWriter();
        myValueMarshaller.Marshal(value, entry.Value.Value);
        writer.Write(value.ToArray());
      }
      Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(myFile)));
      var temporary = myFile + ".new";
      File.WriteAllBytes(temporary, writer.ToArray());
      File.Move(temporary, myFile, true);
    }

    public TValue this[TKey key]
    {
      get => TryGetValue(key, out var value) ? value : throw new KeyNotFoundException(key?.ToString());
      set
      {
        lock (myEntries)
        {
          myEntries[KeyBytes(key)] = new KeyValuePair<TKey, TValue>(key, value);
          Save();
        }
      }
    }

    public void Add(TKey key, TValue value)
    {
      lock (myEntries)
      {
        var bytes = KeyBytes(key);
        if (myEntries.ContainsKey(bytes))
          throw new ArgumentException($"An entry with the key {key} is already there");
        myEntries.Add(bytes, new KeyValuePair<TKey, TValue>(key, value));
        Save();
      }
    }

    public bool Remove(TKey key)
    {
      lock (myEntries)
      {
        if (!myEntries.Remove(KeyBytes(key)))
          return false;
        Save();
        return true;
      }
    }

    public bool TryGetValue(TKey key, out TValue value)
    {
      lock (myEntries)
      {
        var found = myEntries.TryGetValue(KeyBytes(key), out var entry);
        value = found ? entry.Value : default;
        return found;
      }
    }

    public bool ContainsKey(TKey key) => TryGetValue(key, out _);

    public void Clear()
    {
      lock (myEntries)
      {
        myEntries.Clear();
        Save();
      }
    }

    public int Count
    {
      get { lock (myEntries) return myEntries.Count; }
    }

    public ICollection<TKey> Keys => this.Select(entry => entry.Key).ToList();
    public ICollection<TValue> Values => this.Select(entry => entry.Value).ToList();
    public bool IsReadOnly => false;

    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
    {
      List<KeyValuePair<TKey, TValue>> snapshot;
      lock (myEntries)
        snapshot = myEntries.Values.ToList();
      return snapshot.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);
    bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item) =>
      TryGetValue(item.Key, out var value) && EqualityComparer<TValue>.Default.Equals(value, item.Value);
    void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int index)
    {
      lock (myEntries) myEntries.Values.CopyTo(array, index);
    }
    bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item) => Remove(item.Key);

    /// <summary>
    /// Disposing does nothing in this stub, because each change rewrites the whole file and no file
    /// stays open between changes; the platform's map, unlike this one, releases its open storage
    /// here.
    /// </summary>
    public void Dispose()
    {
    }

    private sealed class ByteComparer : IComparer<byte[]>
    {
      public static readonly ByteComparer Instance = new ByteComparer();

      public int Compare(byte[] x, byte[] y) => x.AsSpan().SequenceCompareTo(y);
    }
  }
}
