using DPA.Core.Model.Id;

namespace DPA.Core.Storage
{
  /// <summary>A string stored once under its id.</summary>
  public readonly record struct PersistedString(StringId Id, string Value);

  /// <summary>The strings of a storage, each stored once: the same text gets the same id.</summary>
  public interface IStringStorage
  {
    PersistedString PersistString(string value);
    string LoadString(StringId id);
  }
}
