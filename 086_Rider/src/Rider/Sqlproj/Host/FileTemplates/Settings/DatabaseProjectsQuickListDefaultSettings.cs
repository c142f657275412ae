/*
 * Writes default QuickList settings for the database project scope. It first creates the quick
 * list for the scope category's main point and then adds seven entries with names and positions.
 * Each AddToQuickList call creates the entry key under that list if needed and then sets the
 * entry's name and position. Entries are identified by GUID strings parsed with new Guid.
 */
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.Implementation;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;
using JetBrains.Util;

namespace Rider.Sqlproj.Host.FileTemplates.Settings;

[ShellComponent(Instantiation.DemandAnyThreadSafe)]
public class DatabaseProjectsQuickListDefaultSettings : HaveDefaultSettings<QuickListSettings>
{
    private readonly IMainScopePoint _mainPoint;
    private readonly ISettingsSchema _settingsSchema;
    private readonly ILogger _logger;

    public DatabaseProjectsQuickListDefaultSettings(ISettingsSchema settingsSchema, ILogger logger, DatabaseProjectScopeCategoryUiProvider scopeProvider)
        : base(settingsSchema, logger)
    {
        _mainPoint = scopeProvider.MainPoint;
        _settingsSchema = settingsSchema;
        _logger = logger;
    }

    public override void InitDefaultSettings(ISettingsStorageMountPoint mountPoint)
    {
        InitialiseQuickList(mountPoint, _mainPoint);

        // Pre-increment makes positions start at 1, in call order: Table gets 1, View gets 2, and
        // Publish Profile gets 7.
        var index = 0;
        AddToQuickList(mountPoint, _mainPoint, "Table", ++index, "135bb201-6106-415f-bff8-6c30a390bfce");
        AddToQuickList(mountPoint, _mainPoint, "View", ++index, "561a4e8b-f586-44c7-aca9-ee42354f9088");
        AddToQuickList(mountPoint, _mainPoint, "StoredProcedure", ++index, "a4d27d2d-49b2-410b-acae-04a7b8de6a9c");
        AddToQuickList(mountPoint, _mainPoint, "Pre-Deployment Script", ++index, "3ae386c9-c76b-4697-a42a-1b22cd07317b");
        AddToQuickList(mountPoint, _mainPoint, "Post-Deployment Script", ++index, "7d607736-3c8c-4269-bd73-a032bc9ba2d1");
        AddToQuickList(mountPoint, _mainPoint, "Script", ++index, "45f531da-66e9-4668-861c-f674f01ea1f4");
        AddToQuickList(mountPoint, _mainPoint, "Publish Profile", ++index, "209640bd-2538-4bc0-a735-fc3a6d2b70ed");
    }

    private void InitialiseQuickList(ISettingsStorageMountPoint mountPoint, IMainScopePoint quickList)
    {
        // A null main point skips the list, and AddToQuickList makes the same check, so nothing at
        // all is written.
        if (quickList == null)
            return;

        var item = new QuickListSettings { Name = quickList.QuickListTitle };
        SetIndexedKey(mountPoint, item, new GuidIndex(quickList.QuickListUID));
    }

    private void AddToQuickList(ISettingsStorageMountPoint mountPoint, IMainScopePoint quickList, string name, int position, string guid)
    {
        if (quickList == null)
            return;

        var quickListKey = _settingsSchema.GetIndexedKey<QuickListSettings>();
        var entryKey = _settingsSchema.GetIndexedKey<EntrySettings>();

        // The key pairs the quick list GUID with the entry GUID, which places the entry inside
        // this quick list; both SetValue calls below use it.
        var dictionary = new Dictionary<SettingsKey, object>
        {
            { quickListKey, new GuidIndex(quickList.QuickListUID) },
            { entryKey, new GuidIndex(new Guid(guid)) }
        };

        // The entry key is created only when it is not yet defined, so calling this for an
        // existing entry only rewrites its name and position.
        if (!ScalarSettingsStoreAccess.IsIndexedKeyDefined(mountPoint, entryKey, dictionary, null, _logger))
            ScalarSettingsStoreAccess.CreateIndexedKey(mountPoint, entryKey, dictionary, null, _logger);

        SetValue<EntrySettings, string>(mountPoint, e => e.EntryName, name, dictionary);
        SetValue(mountPoint, (EntrySettings e) => e.Position, position, dictionary);
    }

    public override string Name => "Database Projects QuickList settings";
}
