// Stand-in for the vendor platform's persistent properties of a solution's caches: string values by
// key, kept in a file of the solution's cache folder from one start to the next.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace JetBrains.ProjectModel.Caches
{
  public sealed class SolutionPersistentProperties
  {
    private readonly string myFile;
    private readonly Dictionary<string, string> myValues = new Dictionary<string, string>();

    public SolutionPersistentProperties(string file)
    {
      myFile = file;
      if (File.Exists(file))
        foreach (var line in File.ReadAllLines(file).Where(l => l.Contains('=')))
          myValues[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
    }

    public bool ContainsKey(string key)
    {
      lock (myValues) return myValues.ContainsKey(key);
    }

    public string this[string key]
    {
      get { lock (myValues) return myValues[key]; }
      set
      {
        lock (myValues)
        {
          myValues[key] = value;
          Directory.CreateDirectory(Path.GetDirectoryName(myFile)!);
          File.WriteAllLines(myFile, myValues.Select(pair => pair.Key + "=" + pair.Value));
        }
      }
    }
  }
}
