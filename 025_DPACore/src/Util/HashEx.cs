namespace DPA.Core.Util
{
  /// <summary>
  /// Hash codes that stay the same from run to run, so that they can be stored and compared with
  /// those of an earlier session.
  /// </summary>
  public static class HashEx
  {
    public static int AddHash(int hash, int next)
    {
      unchecked
      {
        return hash * 397 ^ next;
      }
    }

    /// <summary>FNV-1a over the characters; 0 for null.</summary>
    public static int ComputeStringHash(string value)
    {
      if (value == null) return 0;
      unchecked
      {
        var hash = (int)2166136261;
        foreach (var c in value)
          hash = (hash ^ c) * 16777619;
        return hash;
      }
    }
  }
}
