/*
 * Formats a grouped list as the body of a Kotlin collection declaration. Items within a group are
 * joined by commas and groups by a comma and newline. The list sits between a caller-given
 * prologue and an epilogue, which by default is a newline, an indented ")" and a blank line.
 */
using JetBrains.Annotations;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Daemon.HighlighterGeneration.FileData
{
  internal class KotlinCollectionDeclarationFilePart : GeneratedFileWithGroupedItems
  {
    public KotlinCollectionDeclarationFilePart(string prologue, string epilogue = "\n    )\n\n") : base("", "", "", "\n", "")
    {
      Prologue = prologue;
      Epilogue = epilogue;
    }

    public override string Prologue { get; }
    public override string ItemSeparator => ",";
    public override string GroupSeparator => ",\n";
    public override string Epilogue { get; }
  }
}
