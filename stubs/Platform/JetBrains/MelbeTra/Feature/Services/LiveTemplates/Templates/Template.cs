// Stand-in for the vendor platform's Template: a live, surround or file template as its settings
// store it: its id, shortcut, description and text, where it applies (its kinds), the scopes it is
// offered in (by their type names) and its custom properties (a file template's extension, file
// name and the like).
using System;
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Templates
{
  public sealed class Template
  {
    public Template(Guid id) { Id = id; }

    public Guid Id { get; }
    public string Shortcut { get; set; } = "";
    public string Description { get; set; } = "";
    public string Text { get; set; } = "";
    public string Image { get; set; }
    public HashSet<string> Applicability { get; } = new HashSet<string>();
    public List<string> ScopeTypes { get; } = new List<string>();
    public Dictionary<string, string> CustomProperties { get; } = new Dictionary<string, string>();

    public bool IsFileTemplate => Applicability.Contains("File");

    public override string ToString() => $"{Shortcut} ({Id})";
  }
}
