// MelbeTra disable once CheckNamespace

namespace JetBrains.DotTrace.Sdk;

/// <summary>
/// The constructor takes isAvailable before payload, unlike the field order, so positional callers
/// must follow the constructor.
/// </summary>
public class FilterData
{
  public readonly bool IsEnabled;
  public readonly long Payload;
  public readonly bool IsAvailable;

  public FilterData(bool isEnabled, bool isAvailable, long payload)
  {
    IsEnabled = isEnabled;
    IsAvailable = isAvailable;
    Payload = payload;
  }
}

public class EnumFilterData
{
  public readonly string Name;
  public readonly long Payload;
  public readonly bool IsSelected;

  public EnumFilterData(string name, long payload, bool isSelected)
  {
    Name = name;
    Payload = payload;
    IsSelected = isSelected;
  }

  public override string ToString()
  {
    // For example, a selected filter named Foo with payload 12 renders as "☑Foo (12)", and an
    // unselected one starts with "☐".
    return $"{(IsSelected ? "☑" : "☐")}{Name} ({Payload})";
  }
}
