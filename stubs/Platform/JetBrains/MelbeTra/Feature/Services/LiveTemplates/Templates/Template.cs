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
    /// <summary>The description as stored, before it is put in the product's language.</summary>
    public string DescriptionRaw => Description;
    /// <summary>The tag a file template is grouped under in the IDE's dialog, null where it has none.</summary>
    public string UITag { get; set; }
    public string Text { get; set; } = "";
    public string Image { get; set; }
    public HashSet<string> Applicability { get; } = new HashSet<string>();
    public List<string> ScopeTypes { get; } = new List<string>();
    public Dictionary<string, string> CustomProperties { get; } = new Dictionary<string, string>();
    /// <summary>The sections of a file template's text that the user may keep or leave out.</summary>
    public List<TemplateSection> Sections { get; } = new List<TemplateSection>();

    public bool IsFileTemplate => Applicability.Contains("File");

    public override string ToString() => $"{Shortcut} ({Id})";
  }
}
