// Stand-in for the vendor platform's RdTextBuffer: a text that both sides edit. Each change is
// applied here, sent to the other side, which applies it to its copy, and told to the
// subscribers; Reset replaces the whole text. Its version counts the changes made on either side.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

namespace JetBrains.Rd.Text.Impl
{
  public class RdTextBuffer : RdReactiveBase, ISource<RdTextChange>
  {
    private readonly Signal<RdTextChange> myChanges = new Signal<RdTextChange>();
    private readonly object myLock = new object();

    public string Text { get; private set; } = "";

    /// <summary>How many changes the text has had.</summary>
    public long Version { get; private set; }

    public void Reset(string text) => Fire(new RdTextChange(RdTextChangeKind.Reset, 0, Text, text, text.Length));

    public void Fire(RdTextChange change)
    {
      lock (myLock)
      {
        Text = change.ApplyTo(Text);
        Version++;
      }
      if (IsBound)
        SendMessage(writer =>
        {
          writer.Write((int)change.Kind);
          writer.Write(change.StartOffset);
          writer.Write(change.Old);
          writer.Write(change.New);
          writer.Write(change.FullTextLength);
        });
      myChanges.Fire(change);
    }

    public void Advise(Lifetime lifetime, Action<RdTextChange> handler) => myChanges.Advise(lifetime, handler);

    public override void OnWireReceived(UnsafeReader reader)
    {
      var change = new RdTextChange((RdTextChangeKind)reader.ReadInt(), reader.ReadInt(), reader.ReadString(), reader.ReadString(), reader.ReadInt());
      lock (myLock)
      {
        Text = change.ApplyTo(Text);
        Version++;
      }
      myChanges.Fire(change);
    }

    public static RdTextBuffer Read(SerializationCtx ctx, UnsafeReader reader) => new RdTextBuffer().WithId(RdId.Read(reader));

    public static void Write(SerializationCtx ctx, UnsafeWriter writer, RdTextBuffer value) => value.RdId.Write(writer);

    public override void Print(PrettyPrinter printer) => printer.Print("RdTextBuffer (" + Text.Length + " chars)");
  }
}
