/*
 * Builds a JSON array describing editorconfig options and returns it as a string whenever the
 * protocol model asks for it. The constructor installs the request handler, and GenerateDocs does
 * the work inside a temporary component container that yields the code style page schemas.
 * GenerateDocs first maps each scalar setting to the single entry that owns it, then marks entries
 * and schemas that own nothing as excluded, then gathers descriptions per alias into a multimap.
 * Finally it writes one object per qualifying editorconfig property and one text-typed object per
 * converter-defined name; WriteKey and WriteValue emit the key and value parts, sharing a set of
 * value types already written out in full.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Catalogs;
using JetBrains.Application.Components;
using JetBrains.Application.Environment;
using JetBrains.Application.Extensibility;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.Calculated.Implementation;
using JetBrains.Application.Settings.Calculated.Interface;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Util.Concurrency.Threading.Tasks;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.EditorConfig;
using JetBrains.MelbeTra.Feature.Services.OptionPages;
using JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle;
using JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.EditorConfig;
using JetBrains.MelbeTra.Psi.impl.EditorConfig;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.dataStructures;
using Newtonsoft.Json;

namespace JetBrains.Rider.Backend.Features.EditorConfig
{
  /// <summary>
  /// Solution-level component whose only job is to answer schema requests from the editorconfig
  /// protocol model.
  /// </summary>
  [SolutionComponent(Instantiation.ContainerAsyncPrimaryThread)]
  public class RiderEditorConfigJsonSchemaHost
  {
    /// <summary>
    /// Every request regenerates the whole document from scratch, so nothing is cached between
    /// calls.
    /// </summary>
    public RiderEditorConfigJsonSchemaHost([NotNull] ISolution solution,
      [NotNull] IShellLocks locks)
    {
      var model = solution.GetProtocolSolution().GetEditorConfigModel();

      // The handler ignores its lifetime and argument, generates synchronously, and hands back an
      // already completed task.
      model.RequestMelbeTraJsonSchema.SetAsync((lifetime, _) =>
        {
          var res = new StringBuilder();
          var textWriter = new StringWriter(res);
          GenerateDocs(solution, textWriter);
          return Task.FromResult(res.ToString());
        },
        null, locks.Tasks.Scheduler.AsIScheduler(true)); // to serialize calls
    }

    private static void GenerateDocs([NotNull] ISolution solution, TextWriter textWriter)
    {
      // The container, the live settings binding and everything composed from them are terminated
      // when this lambda returns.
      Lifetime.Using(lifetime =>
      {
        var ecService = Shell.Instance.GetComponent<IEditorConfigSchema>();
        var cfs = Shell.Instance.GetComponent<EditorConfigService>();

        var shellPartCatalogSet = solution.GetComponent<ShellPartCatalogSet>();
        var gc = new ComponentContainer(lifetime, "Inplace Format Container");

        var store = solution.GetComponent<ISettingsStore>();
        var bindToContextLive = store.BindToContextLive(lifetime, ContextRange.ApplicationWide);

        // Only the formatting presentation and code preview catalogs are added, together with the
        // lifetime, settings context and two explicit types, so the schemas can be resolved here.
        gc.RegisterCatalog<FormattingSettingsPresentationComponentAttribute>(shellPartCatalogSet);
        gc.RegisterCatalog<CodePreviewPreparatorComponentAttribute>(shellPartCatalogSet);
        gc.Register(lifetime);
        gc.Register(bindToContextLive);
        gc.Register<ValueEditorViewModelFactory>(Instantiation.DemandAnyThreadUnsafe);
        gc.Register<SettingsToHide>();
        
        // Chaining to the solution container lets the schemas receive solution components they
        // depend on. Compose runs after all registrations.
        gc.ChainTo(solution.GetContainer()).Compose();

        // Sorting by full type name makes the visiting order deterministic, which matters because
        // the first entry seen for a setting keeps it unless a later one replaces it.
        var list = gc.GetComponents<ICodeStylePageSchema>().OrderBy(schema => schema.GetType().FullName).ToList();

        var settingsToEntry = new Dictionary<IScalarSetting, Pair<ICodeStyleEntry, KnownLanguage>>();
        var excludedEntries = new HashSet<ICodeStyleEntry>();
        var excludedSchemas = new HashSet<ICodeStylePageSchema>();

        // fill settingsToEntry and remove duplicates
        foreach (var schema in list)
        {
          // Every schema must be processed before the exclusion pass, since exclusion compares
          // each entry with the final owner of its setting.
          foreach (var entry in schema.Entries)
            FillSettingsToEntryDictionary(entry, schema.Language, settingsToEntry, ecService);
        }

        // calculate entries that are to be excluded
        foreach (var schema in list)
        {
          // A schema is dropped only if all of its top-level entries are excluded. The loop does
          // not stop early, so excludedEntries is filled for every entry.
          bool shouldBeExcluded = true;
          foreach (var entry in schema.Entries)
          {
            if (!CalculateIfEntryShouldBeExcluded(entry, settingsToEntry, excludedEntries))
              shouldBeExcluded = false;
          }

          if (shouldBeExcluded)
            excludedSchemas.Add(schema);
        }

        // One alias may gather several descriptions, one per owning entry and language. Only the
        // first one is read below.
        var map = new OneToListMultimap<string, EditorConfigPropertyDescription>();
        // Languages are visited in presentable-name order, so the first description stored for an
        // alias comes from the earliest language that reaches it.
        foreach (var language in list.Select(schema => schema.Language).Distinct()
          .OrderBy(it => it.PresentableName))
        {
          foreach (var schema in list.Where(it => it.Language == language))
          {
            if (excludedSchemas.Contains(schema))
              continue;
                        
            foreach (var entry in schema.Entries)
            {
              ProcessEntryForDocs(map, entry, language, ecService, settingsToEntry, excludedEntries, null);
            }
          }
        }

        var keys = ecService.GetSettingsKeyToEditorConfigAlias();

        // Value types written in full once are referenced later only by their id, so this set
        // carries state across the properties of one document.
        var aliasedValueTypes = new HashSet<PartCatalogType>();

        using (var writer = new JsonTextWriter(textWriter))
        {
          writer.Formatting = Formatting.Indented;
          writer.WriteStartArray();

          foreach (var propertyInfo in ecService.GetAllProperties())
          {
            // A property is written only when the key for the parent of at least one of its
            // entries is one of these names. The empty string is among them.
            if (propertyInfo.Entries.Select(it => keys.GetValueSafe(it.First.Parent)).Any(it1 =>
                ArrayUtil.Contains(new[]{"csharp", "vb", "xmldoc", "cpp", ""}, it1,
                  StringComparer.Ordinal)))
            {
              // When no description was collected for the alias, the property's own description is
              // used.
              var  description = map.GetValuesSafe(propertyInfo.Alias).FirstOrDefault();
              writer.WriteStartObject();
              writer.WritePropertyName("type");
              writer.WriteValue("option");

              var text = description?.Description ?? propertyInfo.Description;

              // For example, a section description "A" and a text "B" give "A - B".
              if (StringUtil.IsNotEmpty(description?.SectionDescription))
                text = description.SectionDescription + " - " + text;

              // With a single-element array the key always comes out as a constant.
              WriteKey(writer, new[] {propertyInfo}, text);

              var valueType = propertyInfo.ValueTypeInfo.ValueType;
              var enumValues = propertyInfo.ValueTypeInfo.Values;

              WriteValue(writer, valueType, enumValues, aliasedValueTypes);

              writer.WriteEndObject();
            }
          }
          
          // These names get no description and a plain text value type.
          foreach (var property in cfs.GetPropertyNamesDefinedViaConverter())
          {
            writer.WriteStartObject();
            writer.WritePropertyName("type");
            writer.WriteValue("option");
            writer.WritePropertyName("key");
            writer.WriteValue(property);
            writer.WritePropertyName("value");
            writer.WriteStartObject();
            writer.WritePropertyName("type");
            writer.WriteValue("text");
            writer.WriteEndObject();
            writer.WriteEndObject();
          }

          writer.WriteEndArray();
        }
      });
    }

    private static void FillSettingsToEntryDictionary(
      ICodeStyleEntry entry,
      KnownLanguage schemaLanguage,
      Dictionary<IScalarSetting, Pair<ICodeStyleEntry, KnownLanguage>> settingsToEntry,
      IEditorConfigSchema ecService)
    {
      // Only stored scalar settings whose first editorconfig property is not hidden take part.
      // Children are visited in every case.
      if (entry.SettingsEntry is IStoredScalarSetting storedScalarSetting)
      {
        var property = ecService.GetPropertiesForSettingsEntry(storedScalarSetting.SettingIndex).FirstOrDefault();
        if (property != null && !property.HideThisProperty)
        {
          var value = settingsToEntry.GetValueSafe(storedScalarSetting);
          // A setting not yet in the dictionary yields a default pair whose First is null.
          if (value.First == null)
          {
            settingsToEntry.Add(storedScalarSetting, Pair.Of(entry, schemaLanguage));
          }
          else
          {
            var knownLanguage = value.Second;
            // A later entry takes over the setting when its schema language does not satisfy
            // IsLanguage for the stored language.
            if (!schemaLanguage.IsLanguage(knownLanguage))
            {
              // schemaLanguage is more super, use it
              settingsToEntry[storedScalarSetting] = Pair.Of(entry, schemaLanguage);
            }
          }
        }
      }

      foreach (var child in entry.Children)
        FillSettingsToEntryDictionary(child, schemaLanguage, settingsToEntry, ecService);
    }

    private static bool CalculateIfEntryShouldBeExcluded(ICodeStyleEntry entry,
      Dictionary<IScalarSetting, Pair<ICodeStyleEntry, KnownLanguage>> settingsToEntry,
      HashSet<ICodeStyleEntry> excludedEntries)
    {
      // An entry is excluded unless it, or some descendant, is the recorded owner of its setting.
      // All children are visited so each one is classified.
      var entryShouldBeExcluded = true;

      var settingsEntry = entry.SettingsEntry;
      if (settingsEntry != null)
      {
        var value = settingsToEntry.GetValueSafe(settingsEntry);
        // This is a reference comparison against the owner chosen in
        // FillSettingsToEntryDictionary.
        if (value.First == entry)
        {
          // this entry would be included, shouldn't be excluded
          entryShouldBeExcluded = false;
        }
      }

      foreach (var child in entry.Children)
      {
        if (!CalculateIfEntryShouldBeExcluded(child, settingsToEntry, excludedEntries))
          entryShouldBeExcluded = false;
      }

      if (entryShouldBeExcluded)
      {
        excludedEntries.Add(entry);
      }

      return entryShouldBeExcluded;
    }

    private static void ProcessEntryForDocs(OneToListMultimap<string, EditorConfigPropertyDescription> map,
      ICodeStyleEntry entry, KnownLanguage language, IEditorConfigSchema ecService, 
      Dictionary<IScalarSetting, Pair<ICodeStyleEntry, KnownLanguage>> settingsToEntry, HashSet<ICodeStyleEntry> excludedEntries,
      string parentDescription
      )
    {
      // Skipping the whole subtree is consistent, because an entry is excluded only when all of
      // its descendants are excluded too.
      if (excludedEntries.Contains(entry))
        return;
      
      var settingsEntry = entry.SettingsEntry as IStoredScalarSetting;
      if (settingsEntry != null)
      {
        var value = settingsToEntry.GetValueSafe(settingsEntry);
        if (value.First != entry)
        {
          settingsEntry = null; // entry was replaced with another one, probably more generic
        }
      }
      
      IEditorConfigPropertyInfo editorConfigPropertyInfo = null;
      
      // The entry's own text is used unless the highest-priority property of its setting supplies
      // a description.
      string description = entry.Description;
      if (settingsEntry != null)
      {
        editorConfigPropertyInfo = ecService.GetPropertiesForSettingsEntry(settingsEntry.SettingIndex).OrderByDescending(it => it.Priority).FirstOrDefault();

        if (editorConfigPropertyInfo != null)
        {
          description = (editorConfigPropertyInfo).Description;
        }  

        // Every alias of the setting gets the same description and section, so each alias can be
        // looked up separately later.
        foreach (var propertyInfo in ecService.GetPropertiesForSettingsEntry(settingsEntry.SettingIndex))
        {    
          map.Add(propertyInfo.Alias, new EditorConfigPropertyDescription
          {
            Description = description,
            Language = language,
            SectionDescription = parentDescription,
            IsGeneralized = propertyInfo.IsGeneralized
          });
        }
      }
      
      // Children receive this entry's description as their section description, even when this
      // entry owns no setting.
      foreach (var child in entry.Children)
        ProcessEntryForDocs(map, child, language, ecService, settingsToEntry, excludedEntries, description);
    }

    private static void WriteKey(JsonTextWriter writer, IEditorConfigPropertyInfo[] aliases, string description)
    {
      // Prefixed aliases win. For example, with aliases x and y where only y is prefixed, the key
      // is the constant y; with neither prefixed, it is a union of x and y.
      var values = aliases.Where(a => a.HasMelbetraPrefix).Select(it => it.Alias).ToList();
      if (values.Count == 0)
      {
        values = aliases.Select(it => it.Alias).ToList();
      }

      writer.WritePropertyName("key");
      writer.WriteStartObject();
      // With an empty alias array the count is zero, and an empty union is written.
      if (values.Count == 1)
      {
        writer.WritePropertyName("type");
        writer.WriteValue("constant");
        writer.WritePropertyName("value");
        writer.WriteValue(values[0]);
      }
      else
      {
        writer.WritePropertyName("type");
        writer.WriteValue("union");
        writer.WritePropertyName("values");
        writer.WriteStartArray();
        foreach (var value in values)
          writer.WriteValue(value);
        writer.WriteEndArray();
      }

      writer.WritePropertyName("description");
      writer.WriteValue(description);
      writer.WriteEndObject();
    }

    private static void WriteValue(JsonTextWriter writer, PartCatalogType valueType,
      IReadOnlyCollection<IEditorConfigValueInfo> enumValues, HashSet<PartCatalogType> aliasedValueTypes)
    {
      writer.WritePropertyName("value");
      writer.WriteStartObject();
      // The catalog type is bound to its CLR type so it can be compared with int, bool and enum
      // types.
      var clrType = valueType.Bind();
      if (clrType == typeof(int))
      {
        writer.WritePropertyName("type");
        writer.WriteValue("number");
      }
      else if (aliasedValueTypes.Contains(valueType))
      {
        writer.WritePropertyName("type");
        writer.WriteValue(valueType.FullName.ToRuntimeString().ConvertToId());
      }
      else
      {
        Tuple<string, string, object>[] values = null;
        var isFlags = false;
        // Bool values get two constants with no documentation.
        if (clrType == typeof(bool))
        {
          values = new[]
          {
            Tuple.Create("true", (string) null, (object) true),
            Tuple.Create("false", (string) null, (object) false)
          };
        }
        else if (clrType.IsEnum)
        {
          // Flags enums become a list, other enums a union. Enum.Parse throws if a listed value is
          // not a member of the enum.
          isFlags = clrType.IsDefined(typeof(FlagsAttribute), false);
          values = enumValues
            .Select(it => Tuple.Create(it.Alias, it.Description, Enum.Parse(clrType, it.Value))).ToArray();
        }

        // Types that are not int, bool or enum produce an empty value object and are never added
        // to the alias set.
        if (values != null)
        {
          // The type is recorded before its values are written, so later properties of the same
          // type refer to it by the type_alias id written here.
          aliasedValueTypes.Add(valueType);
          writer.WritePropertyName("type");
          writer.WriteValue(isFlags ? "list" : "union");
          writer.WritePropertyName("type_alias");
          writer.WriteValue(valueType.FullName.ToRuntimeString().ConvertToId());
          writer.WritePropertyName("values");
          writer.WriteStartArray();
          foreach (var value in values)
          {
            writer.WriteStartObject();
            writer.WritePropertyName("type");
            writer.WriteValue("constant");
            writer.WritePropertyName("value");
            writer.WriteValue(value.Item1);
            // Documentation is written only for values that have a non-empty description.
            if (StringUtil.IsNotEmpty(value.Item2))
            {
              writer.WritePropertyName("documentation");
              writer.WriteValue(value.Item2);              
            }

            writer.WriteEndObject();
          }

          writer.WriteEndArray();
        }
      }

      writer.WriteEndObject();
    }
  }
}
