// Stand-in for the vendor platform's ApartmentForNotifications: the thread that changes of a
// data-flow value are told on (the stand-in's properties tell them on the thread that changes them).
using JetBrains.Application.Threading;

namespace JetBrains.DataFlow
{
  public sealed class ApartmentForNotifications
  {
    private ApartmentForNotifications(string name) { Name = name; }

    public string Name { get; }

    /// <summary>The shell's main thread.</summary>
    public static ApartmentForNotifications Primary(IShellLocks locks) => new ApartmentForNotifications("Primary");

    public static ApartmentForNotifications Primary(IThreading threading) => new ApartmentForNotifications("Primary");

    public override string ToString() => Name;
  }
}
