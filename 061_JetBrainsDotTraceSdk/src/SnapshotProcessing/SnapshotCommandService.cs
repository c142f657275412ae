/*
 * Runs snapshot commands (info, call tree, timeline, events, filter listing) against a loaded
 * profile and returns each result as indented JSON or compact text. Each public Run method first
 * changes the profile's state through ApplyFiltersAsync and ApplyTimeRange, then queries the
 * profile, so any query sees the filters and range requested in the same call. Filter data loads
 * are raced against one shared 30-second timeout. In the helpers named Try or Safe, a timeout or
 * exception becomes a null result that the output marks as unavailable or timed out. The compact
 * paths hand the collected data to the formatter classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.Application;
using JetBrains.Util;
using JetBrains.DotTrace.Dal;
using JetBrains.DotTrace.Sdk.SnapshotProcessing.Formatters;
using Newtonsoft.Json;

namespace JetBrains.DotTrace.Sdk.SnapshotProcessing {
	/// <summary>
	/// Holds no instance state; every shared value is a static readonly field, so concurrent calls
	/// share only the profile objects passed to them.
	/// </summary>
	[ShellComponent(Instantiation.DemandAnyThreadSafe)]
	[ZoneMarker(typeof(IDotTraceSdkZone))]
	public sealed class SnapshotCommandService {
		/// <summary>
		/// Shared by every GetData wait in this class. When the delay wins the race, the GetData
		/// task is not cancelled; it is simply no longer awaited.
		/// </summary>
		private static readonly TimeSpan ourFilterDataTimeout = TimeSpan.FromSeconds(30);

		/// <summary>
		/// Used for every JSON result, so all JSON output is indented.
		/// </summary>
		private static readonly JsonSerializerSettings ourJsonSettings = new JsonSerializerSettings { Formatting = Formatting.Indented };

		// Maps user-friendly aliases to canonical interval type names.
		private static readonly Dictionary<string, string> ourIntervalAliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
			{ "ui-freeze", "UiFreeze" },
			{ "uifreeze", "UiFreeze" },
			{ "freeze", "UiFreeze" },
			{ "gc", "BlockingGC" },
			{ "blocking-gc", "BlockingGC" },
			{ "http", "HttpRequest" },
			{ "httprequest", "HttpRequest" },
			{ "tasks", "Tasks" },
			{ "jitting", "Jitting" },
			{ "jit", "Jitting" },
			{ "fileio", "FileIO" },
			{ "file-io", "FileIO" },
			{ "io", "FileIO" },
			{ "sql", "SqlCommand" },
			{ "sqlcommand", "SqlCommand" },
		};

		/// <summary>
		/// Applies the requested filters and time range, then reports the path, the total duration,
		/// the selected range in milliseconds and the active event filter.
		/// </summary>
		public async Task<string> RunInfoAsync([NotNull] IProfile profile, SnapshotInfoArgs args, ILogger logger) {
			await ApplyFiltersAsync(profile, args.Filters, logger).ConfigureAwait(false);
			ApplyTimeRange(profile, args.Filters.TimeRangeStart, args.Filters.TimeRangeEnd, logger);

			var timeInfo = profile.TimeInfo;
			object timeRangeInfo = null;
			// The property pattern matches only when TimeInfo exists and a range is selected.
			// Otherwise timeRange stays null and is written as null in the JSON.
			if (timeInfo is { SelectedRangeNs: not null }) {
				// Nanoseconds become milliseconds by dividing by 1_000_000. For example, a range
				// of (2_000_000_000, 5_000_000_000) gives startMs 2000, endMs 5000 and durationMs
				// 3000.
				var (rangeStart, rangeEnd) = timeInfo.SelectedRangeNs.Value;
				timeRangeInfo = new {
					startMs = rangeStart / 1_000_000.0,
					endMs = rangeEnd / 1_000_000.0,
					durationMs = (rangeEnd - rangeStart) / 1_000_000.0,
				};
			}

			// totalDurationMs is null when TimeInfo is null, because of lifted nullable
			// arithmetic. The hh custom format shows only the hours part of the TimeSpan, so
			// 3_723_456_000_000 ns gives "01:02:03.456" and a 25-hour duration shows "01" hours.
			var result = new {
				path = profile.FilePath.ToString(),
				totalDurationMs = timeInfo?.TotalDurationNs / 1_000_000.0,
				totalTimeFormatted = timeInfo != null ? TimeSpan.FromMilliseconds(timeInfo.TotalDurationNs / 1_000_000.0).ToString(@"hh\:mm\:ss\.fff") : null,
				timeRange = timeRangeInfo,
				activeEventFilter = profile.Filter.ByEvent.ActiveFilter?.Name ?? "None",
			};

			return JsonConvert.SerializeObject(result, ourJsonSettings);
		}

		/// <summary>
		/// Applies the filters and time range, fetches the call tree, then renders it as JSON or
		/// compact text using the own-time and total-time percentage thresholds.
		/// </summary>
		public async Task<string> RunTreeAsync([NotNull] IProfile profile, SnapshotTreeArgs args, ILogger logger) {
			await ApplyFiltersAsync(profile, args.Filters, logger).ConfigureAwait(false);
			ApplyTimeRange(profile, args.Filters.TimeRangeStart, args.Filters.TimeRangeEnd, logger);

			// Default to a 1% own-time threshold.
			double minOwnTime = args.MinOwnTimePercent ?? 1.0;
			// A default of 0 means every child passes the total-time check unless a threshold is
			// given.
			double minTotalTime = args.MinTotalTimePercent ?? 0.0;

			// With a NodeId the tree is rooted at that node; with none, the full tree is fetched.
			var tree = await profile.GetCallTree(
				args.NodeId.HasValue ? (ulong?)args.NodeId.Value : null,
				ExpandingTreeStrategy.MyFullTree).ConfigureAwait(false);

			// A null tree yields an explanatory message instead of an exception or empty output.
			if (tree == null) {
				return BuildEmptyTreeMessage(profile, args);
			}

			// The fetched root's total is the denominator for every total-time percentage in the
			// recursion. When NodeId is given, percentages are therefore relative to that subtree,
			// not to the whole snapshot.
			var rootTotalPayload = tree.TotalPayload;

			// The format check ignores case; any value other than "json", including null, takes
			// the compact text path.
			if (string.Equals(args.Format, "json", StringComparison.OrdinalIgnoreCase)) {
				// JSON mode: full tree with thresholds applied to children
				var jsonResult = SerializeTreeNode(tree, minOwnTime, minTotalTime, rootTotalPayload);
				return JsonConvert.SerializeObject(jsonResult, ourJsonSettings);
			}

			// Compact text mode (default)
			return CompactTreeFormatter.Format(tree, minOwnTime, minTotalTime, args.MaxNodes, args.MergeMode ?? "all");
		}

		/// <summary>
		/// TimeInfo is checked before any filter is applied, so a non-timeline snapshot gets the
		/// message and its profile is left unchanged.
		/// </summary>
		public async Task<string> RunTimelineAsync([NotNull] IProfile profile, SnapshotTimelineArgs args, ILogger logger) {
			if (profile.TimeInfo == null)
				return "Timeline command is only available for timeline snapshots.";

			await ApplyFiltersAsync(profile, args.Filters, logger).ConfigureAwait(false);

			// Prefer explicit timeline args over common filter timeRange fields (timeline args take priority)
			var startArg = !string.IsNullOrEmpty(args.TimeRangeStart) ? args.TimeRangeStart : args.Filters.TimeRangeStart;
			var endArg = !string.IsNullOrEmpty(args.TimeRangeEnd) ? args.TimeRangeEnd : args.Filters.TimeRangeEnd;
			// Each bound is chosen on its own. For example, a timeline start of "2s" with only a
			// filter end of "5s" gives the range 2s–5s.
			ApplyTimeRange(profile, startArg, endArg, logger);

			// Defaults to 50 buckets when none is requested.
			var buckets = args.Buckets ?? 50;
			var overview = await profile.GetTimelineOverview(buckets).ConfigureAwait(false);
			if (overview == null)
				return "Timeline overview data is not available for this snapshot.";

			var heatmaps = overview.IntervalHeatmaps;
			// Apply interval type filter
			if (args.FilterIntervals is { Count: > 0 }) {
				// Aliases map to canonical names and unknown names pass through unchanged. For
				// example, ["gc", "Tasks"] becomes {"BlockingGC", "Tasks"}. The set uses the
				// default comparer, so matching against IntervalType is case-sensitive.
				var allowedTypes = ResolveIntervalTypeNames(args.FilterIntervals);
				heatmaps = heatmaps.Where(h => allowedTypes.Contains(h.IntervalType)).ToList();
			}

			if (string.Equals(args.Format, "json", StringComparison.OrdinalIgnoreCase)) {
				// cpu is CpuUsage times 100, rounded to one decimal; 0.4567 becomes 45.7.
				// eventSummaries is written as null when the overview has none.
				var jsonResult = new {
					totalDurationNs = overview.TotalDurationNs,
					totalDurationMs = overview.TotalDurationNs / 1_000_000.0,
					bucketCount = overview.BucketCount,
					bucketDurationMs = overview.BucketDurationNs / 1_000_000.0,
					buckets = overview.Buckets.Select(b => new { index = b.Index, startMs = b.StartNs / 1_000_000.0, endMs = b.EndNs / 1_000_000.0, cpu = Math.Round(b.CpuUsage * 100, 1), gcPauseMs = b.GcPauseNs / 1_000_000.0 }).ToArray(),
					intervalHeatmaps = heatmaps.Select(h => new {
						type = h.IntervalType,
						totalMs = h.TotalDurationNs / 1_000_000.0,
						count = h.Count,
						activityMs = h.BucketActivityNs.Select(ns => ns / 1_000_000.0).ToArray(),
					}).ToArray(),
					notableEvents = overview.NotableEvents.Select(e => new { type = e.Type, startMs = e.StartNs / 1_000_000.0, durationMs = e.DurationNs / 1_000_000.0, description = e.Description }).ToArray(),
					threads = overview.Threads.Select(t => new { name = t.Name, runningMs = t.RunningTimeNs / 1_000_000.0, firstActivityMs = t.FirstActivityNs / 1_000_000.0, lastActivityMs = t.LastActivityNs / 1_000_000.0 }).ToArray(),
					eventSummaries = overview.EventSummaries?.Select(s => new { type = s.EventType, count = s.Count }).ToArray(),
				};

				return JsonConvert.SerializeObject(jsonResult, ourJsonSettings);
			}

			// Compact text mode (default)
			return CompactTimelineFormatter.Format(overview, heatmaps);
		}

		/// <summary>
		/// Applies the filters and time range, then queries at most MaxEvents events (default 100),
		/// grouped by key into at most 20 groups.
		/// </summary>
		public async Task<string> RunEventsAsync([NotNull] IProfile profile, SnapshotEventsArgs args, ILogger logger) {
			if (profile.TimeInfo == null)
				return "Events command is only available for timeline snapshots.";

			await ApplyFiltersAsync(profile, args.Filters, logger).ConfigureAwait(false);
			ApplyTimeRange(profile, args.Filters.TimeRangeStart, args.Filters.TimeRangeEnd, logger);

			// An empty EventTypes list is passed as null, the same as giving no list.
			var query = new TimelineEventQuery {
				EventTypes = args.EventTypes is { Count: > 0 } ? args.EventTypes : null,
				MaxEvents = args.MaxEvents ?? 100,
				GroupByKey = true,
				MaxGroups = 20,
			};

			var result = await profile.GetTimelineEvents(query).ConfigureAwait(false);
			if (result == null)
				return "Events data is not available for this snapshot.";

			if (string.Equals(args.Format, "json", StringComparison.OrdinalIgnoreCase)) {
				var jsonResult = new {
					totalCount = result.TotalCount,
					groups = result.Groups.Select(g => new { key = g.Key, count = g.Count, sample = g.SampleDetail }).ToArray(),
					events = result.Events.Select(e => new { type = e.EventType, thread = e.ThreadName, startMs = e.StartNs / 1_000_000.0, durationMs = e.DurationNs / 1_000_000.0, details = e.Details }).ToArray(),
				};
				return JsonConvert.SerializeObject(jsonResult, ourJsonSettings);
			}

			return CompactEventsFormatter.Format(result);
		}

		/// <summary>
		/// Filters are applied before listing, so the reported active items and payloads reflect
		/// the filters requested in this call.
		/// </summary>
		public async Task<string> RunFiltersAsync([NotNull] IProfile profile, SnapshotFiltersArgs args, ILogger logger) {
			await ApplyFiltersAsync(profile, args.Filters, logger).ConfigureAwait(false);
			ApplyTimeRange(profile, args.Filters.TimeRangeStart, args.Filters.TimeRangeEnd, logger);

			if (string.Equals(args.Format, "json", StringComparison.OrdinalIgnoreCase)) {
				return await RunFiltersJsonAsync(profile, logger).ConfigureAwait(false);
			}

			return await RunFiltersCompactAsync(profile, logger).ConfigureAwait(false);
		}

		/// <summary>
		/// Enum filters are reported only as available or not; their data is never loaded here.
		/// Toggle filters are loaded in parallel with their payloads.
		/// </summary>
		private static async Task<string> RunFiltersJsonAsync(IProfile profile, ILogger logger) {
			var enumFilters = new[] {
				new { filterName = "Thread", isAvailable = profile.Filter.ByThread != null },
				new { filterName = "Subsystem", isAvailable = profile.Filter.BySubsystem != null },
				new { filterName = "FileIoFileName", isAvailable = profile.Filter.ByFileIoFileName != null },
				new { filterName = "GcType", isAvailable = profile.Filter.ByGcType != null },
				new { filterName = "GcGeneration", isAvailable = profile.Filter.ByGcGen != null },
				new { filterName = "GcHeap", isAvailable = profile.Filter.ByGcHeap != null },
				new { filterName = "AllocatedType", isAvailable = profile.Filter.ByAllocatedType != null },
				new { filterName = "ActivatingThread", isAvailable = profile.Filter.ByActivatingThread != null },
				new { filterName = "CpuCore", isAvailable = profile.Filter.ByCpuCore != null },
			};

			var activeEventName = profile.Filter.ByEvent.ActiveFilter?.Name ?? "None";
			var eventData = await CollectToggleFiltersAsync(
				(profile.Filter.ByEvent.Time, "Time"),
				(profile.Filter.ByEvent.MemoryAllocations, "MemoryAllocations"),
				(profile.Filter.ByEvent.GarbageCollector, "GarbageCollector"),
				(profile.Filter.ByEvent.Jit, "Jit"),
				(profile.Filter.ByEvent.FileIo, "FileIo")).ConfigureAwait(false);

			var eventFilters = new {
				active = activeEventName,
				available = eventData,
			};

			// Stays null, and is written as null, when the snapshot has no thread-state group.
			object threadStateFilters = null;
			if (profile.Filter.ByThreadState != null) {
				var activeThreadStateName = profile.Filter.ByThreadState.ActiveFilter?.Name ?? "None";
				var threadStateData = await CollectToggleFiltersAsync(
					(profile.Filter.ByThreadState.None, "None"),
					(profile.Filter.ByThreadState.Running, "Running"),
					(profile.Filter.ByThreadState.Waiting, "Waiting")).ConfigureAwait(false);
				threadStateFilters = new {
					active = activeThreadStateName,
					available = threadStateData,
				};
			}

			// Any exception in the file I/O direction lookup is swallowed and yields null.
			var fileIoDirFilters = await TryGetFileIoDirectionFiltersAsync(profile).ConfigureAwait(false);

			var result = new {
				enumFilters,
				eventFilters,
				threadStateFilters,
				fileIoDirectionFilters = fileIoDirFilters,
			};

			return JsonConvert.SerializeObject(result, ourJsonSettings);
		}

		/// <summary>
		/// Starts all radio-group loads before awaiting any of them, then loads the nine enum
		/// filters in parallel, converts tick payloads to nanoseconds where needed, and passes the
		/// groups to the compact formatter.
		/// </summary>
		private static async Task<string> RunFiltersCompactAsync(IProfile profile, ILogger logger) {
			var activeEventName = profile.Filter.ByEvent.ActiveFilter?.Name;

			// Payload units are bytes only when MemoryAllocations is the active event; otherwise
			// they are nanoseconds.
			var units = activeEventName == nameof(NTimelineDataModel.MemoryAllocations) ? "bytes" : "ns";
			var ticksPerSecond = profile.TimeInfo?.TicksPerSecond ?? 0;
			// Computes ticks / ticksPerSecond * 1e9. For example, 5_000 ticks at 10_000_000 ticks
			// per second gives 500_000 ns. When ticksPerSecond is 0 or TimeInfo is missing, ticks
			// are returned unchanged.
			long TicksToNs(long ticks) => ticksPerSecond > 0 ? (long)((double)ticks / ticksPerSecond * 1_000_000_000) : ticks;

			var radioGroups = new List<CompactFiltersFormatter.RadioGroupData>();

			// The event group is always built. The thread-state and file I/O groups use completed
			// null tasks when their group is missing, so the WhenAll call below needs no special
			// cases.
			var eventTask = CollectRadioItemsAsync(
				(profile.Filter.ByEvent.Time, "Time"),
				(profile.Filter.ByEvent.MemoryAllocations, "MemoryAllocations"),
				(profile.Filter.ByEvent.GarbageCollector, "GarbageCollector"),
				(profile.Filter.ByEvent.Jit, "Jit"),
				(profile.Filter.ByEvent.FileIo, "FileIo"));

			var threadStateTask = profile.Filter.ByThreadState != null
				? CollectRadioItemsAsync(
					(profile.Filter.ByThreadState.None, "None"),
					(profile.Filter.ByThreadState.Running, "Running"),
					(profile.Filter.ByThreadState.Waiting, "Waiting"))
				: Task.FromResult<List<CompactFiltersFormatter.RadioItemData>>(null);

			// The Safe variant turns any exception into null, so a failing file I/O direction
			// group is left out instead of failing the whole command.
			var fileIoTask = profile.Filter.ByFileIoDirection != null
				? CollectRadioItemsSafeAsync(
					(profile.Filter.ByFileIoDirection.None, "None"),
					(profile.Filter.ByFileIoDirection.Read, "Read"),
					(profile.Filter.ByFileIoDirection.Write, "Write"))
				: Task.FromResult<List<CompactFiltersFormatter.RadioItemData>>(null);

			await Task.WhenAll(eventTask, threadStateTask, fileIoTask).ConfigureAwait(false);

			var eventItems = eventTask.Result;
			// The MemoryAllocations item keeps its raw payload, and all other event items are
			// converted from ticks.
			ConvertEventPayloads(eventItems, TicksToNs);
			// Re-reads the active name with a "None" fallback for display. activeEventName above
			// stays nullable and is used only for the unit decisions.
			var activeEventName2 = profile.Filter.ByEvent.ActiveFilter?.Name ?? "None";
			MarkActive(eventItems, activeEventName2);
			radioGroups.Add(new CompactFiltersFormatter.RadioGroupData("event", "--filter-event", activeEventName2, eventItems));

			if (threadStateTask.Result != null) {
				var items = threadStateTask.Result;
				ConvertAllPayloads(items, TicksToNs);
				var activeName = profile.Filter.ByThreadState.ActiveFilter?.Name ?? "None";
				MarkActive(items, activeName);
				radioGroups.Add(new CompactFiltersFormatter.RadioGroupData("thread-state", "--filter-thread-state", activeName, items));
			}

			if (fileIoTask.Result != null) {
				var items = fileIoTask.Result;
				ConvertAllPayloads(items, TicksToNs);
				var activeName = profile.Filter.ByFileIoDirection.ActiveFilter?.Name ?? "None";
				MarkActive(items, activeName);
				radioGroups.Add(new CompactFiltersFormatter.RadioGroupData("fileio-direction", "--filter-fileio-direction", activeName, items));
			}

			// Enum filter groups in parallel
			var enumFilterDefs = new (string, string, IEnumFilter)[] {
				("thread", "--filter-thread", profile.Filter.ByThread),
				("subsystem", "--filter-subsystem", profile.Filter.BySubsystem),
				("fileio-filename", "--filter-fileio-filename", profile.Filter.ByFileIoFileName),
				("gc-type", "--filter-gc-type", profile.Filter.ByGcType),
				("gc-gen", "--filter-gc-gen", profile.Filter.ByGcGen),
				("gc-heap", "--filter-gc-heap", profile.Filter.ByGcHeap),
				("allocated-type", "--filter-allocated-type", profile.Filter.ByAllocatedType),
				("activating-thread", "--filter-activating-thread", profile.Filter.ByActivatingThread),
				("cpu-core", "--filter-cpu-core", profile.Filter.ByCpuCore),
			};

			// Tasks are indexed in the same order as enumFilterDefs, so position i in both arrays
			// refers to the same filter. A missing filter gets an already-completed null task.
			var enumTasks = new Task<IEnumerable<EnumFilterData>>[enumFilterDefs.Length];
			for (var i = 0; i < enumFilterDefs.Length; i++) {
				enumTasks[i] = enumFilterDefs[i].Item3 != null
					? TryGetEnumFilterDataAsync(enumFilterDefs[i].Item3)
					: Task.FromResult<IEnumerable<EnumFilterData>>(null);
			}
			await Task.WhenAll(enumTasks).ConfigureAwait(false);

			// True exactly when the active event is not MemoryAllocations; in that case enum
			// payloads are treated as ticks and converted. Under MemoryAllocations they pass
			// through unchanged.
			var isMemoryFilter = activeEventName != nameof(NTimelineDataModel.MemoryAllocations);
			var enumGroups = new List<CompactFiltersFormatter.EnumGroupData>();
			for (var i = 0; i < enumFilterDefs.Length; i++) {
				var (key, flag, filter) = enumFilterDefs[i];
				// A missing filter and a failed or timed-out load are told apart by which of the
				// two trailing flags is set.
				if (filter == null) {
					enumGroups.Add(new CompactFiltersFormatter.EnumGroupData(key, flag, null, true, false));
					continue;
				}

				var data = enumTasks[i].Result;
				if (data == null) {
					enumGroups.Add(new CompactFiltersFormatter.EnumGroupData(key, flag, null, false, true));
					continue;
				}

				var items = new List<CompactFiltersFormatter.EnumItemData>();
				foreach (var entry in data) {
					var payload = isMemoryFilter ? TicksToNs(entry.Payload) : entry.Payload;
					items.Add(new CompactFiltersFormatter.EnumItemData(entry.Name, payload, entry.IsSelected));
				}
				enumGroups.Add(new CompactFiltersFormatter.EnumGroupData(key, flag, items, false, false));
			}

			return CompactFiltersFormatter.Format(units, radioGroups, enumGroups);
		}

		/// <summary>
		/// Applies the radio-style toggles synchronously first, then the nine enum filters one
		/// after another. Because each enum filter may wait up to 30 seconds, the worst case is
		/// about 270 seconds. Input is lower-cased before matching, and unknown values only log a
		/// warning.
		/// </summary>
		public static async Task ApplyFiltersAsync([NotNull] IProfile profile, SnapshotFilterParams filters, ILogger logger) {
			// Event-based filters (radio groups — call Activate() to toggle)
			if (!string.IsNullOrEmpty(filters.FilterEvent)) {
				// "memory" and "allocations" select the same toggle, as do "fileio" and "io".
				switch (filters.FilterEvent.ToLowerInvariant()) {
					case "time": ActivateToggle(profile.Filter.ByEvent?.Time, "event 'time'", logger); break;
					case "memory" or "allocations": ActivateToggle(profile.Filter.ByEvent?.MemoryAllocations, "event 'memory'", logger); break;
					case "gc": ActivateToggle(profile.Filter.ByEvent?.GarbageCollector, "event 'gc'", logger); break;
					case "jit": ActivateToggle(profile.Filter.ByEvent?.Jit, "event 'jit'", logger); break;
					case "fileio" or "io": ActivateToggle(profile.Filter.ByEvent?.FileIo, "event 'fileio'", logger); break;
					default: logger.Warn("Unknown event filter: {0}", filters.FilterEvent); break;
				}
			}

			// Unlike the event and file I/O groups, a missing thread-state group is skipped
			// without a warning, and the chosen member is activated without a null check.
			if (!string.IsNullOrEmpty(filters.FilterThreadState) && profile.Filter.ByThreadState != null) {
				switch (filters.FilterThreadState.ToLowerInvariant()) {
					case "none": profile.Filter.ByThreadState.None.Activate(); break;
					case "running": profile.Filter.ByThreadState.Running.Activate(); break;
					case "waiting": profile.Filter.ByThreadState.Waiting.Activate(); break;
					default: logger.Warn("Unknown thread state filter: {0}", filters.FilterThreadState); break;
				}
			}

			if (!string.IsNullOrEmpty(filters.FilterFileIoDirection)) {
				switch (filters.FilterFileIoDirection.ToLowerInvariant()) {
					case "none": ActivateToggle(profile.Filter.ByFileIoDirection?.None, "file I/O direction 'none'", logger); break;
					case "read": ActivateToggle(profile.Filter.ByFileIoDirection?.Read, "file I/O direction 'read'", logger); break;
					case "write": ActivateToggle(profile.Filter.ByFileIoDirection?.Write, "file I/O direction 'write'", logger); break;
					default: logger.Warn("Unknown file I/O direction filter: {0}", filters.FilterFileIoDirection); break;
				}
			}

			// Enum-based filters (require GetData + Select)
			await ApplyEnumFilterAsync(profile.Filter.ByThread, filters.FilterThreads, "Threads", logger).ConfigureAwait(false);
			await ApplyEnumFilterAsync(profile.Filter.BySubsystem, filters.FilterSubsystems, "Subsystems", logger).ConfigureAwait(false);
			await ApplyEnumFilterAsync(profile.Filter.ByFileIoFileName, filters.FilterFileIoFileNames, "FileIoFileNames", logger).ConfigureAwait(false);
			await ApplyEnumFilterAsync(profile.Filter.ByGcType, filters.FilterGcTypes, "GcTypes", logger).ConfigureAwait(false);
			await ApplyEnumFilterAsync(profile.Filter.ByGcGen, filters.FilterGcGens, "GcGens", logger).ConfigureAwait(false);
			await ApplyEnumFilterAsync(profile.Filter.ByGcHeap, filters.FilterGcHeaps, "GcHeaps", logger).ConfigureAwait(false);
			await ApplyEnumFilterAsync(profile.Filter.ByAllocatedType, filters.FilterAllocatedTypes, "AllocatedTypes", logger).ConfigureAwait(false);
			await ApplyEnumFilterAsync(profile.Filter.ByActivatingThread, filters.FilterActivatingThreads, "ActivatingThreads", logger).ConfigureAwait(false);
			await ApplyEnumFilterAsync(profile.Filter.ByCpuCore, filters.FilterCpuCores, "CpuCores", logger).ConfigureAwait(false);
		}

		/// <summary>
		/// Does nothing when both bounds are empty. A bound that TimeParser returns null for falls
		/// back to 0 for the start or to the total duration for the end. For example, start "1s"
		/// with an empty end gives (1_000_000_000, TotalDurationNs).
		/// </summary>
		private static void ApplyTimeRange(IProfile profile, string startStr, string endStr, ILogger logger) {
			if (string.IsNullOrEmpty(startStr) && string.IsNullOrEmpty(endStr))
				return;

			if (profile.TimeInfo == null) {
				logger.Warn("Time range filtering is only available for timeline snapshots.");
				return;
			}

			var startNs = TimeParser.ParseToNanoseconds(startStr) ?? 0;
			var endNs = TimeParser.ParseToNanoseconds(endStr) ?? profile.TimeInfo.TotalDurationNs;

			// An empty or inverted range is logged and leaves the profile's current range
			// unchanged.
			if (startNs >= endNs) {
				logger.Warn("Invalid time range: start ({0}ns) >= end ({1}ns). Ignoring.", startNs, endNs);
				return;
			}

			profile.SetTimeRange(startNs, endNs);
		}

		/// <summary>
		/// GetData must finish before Select can match values, so the load is awaited with the
		/// shared timeout. After a timeout the filter is left unselected.
		/// </summary>
		private static async Task ApplyEnumFilterAsync([CanBeNull] IEnumFilter filter, IReadOnlyList<string> values, string filterName, ILogger logger) {
			if (values == null || values.Count == 0)
				return;

			if (filter == null) {
				logger.Warn("Filter {0} is not available for this snapshot.", filterName);
				return;
			}

			var getDataTask = filter.GetData();
			var completed = await Task.WhenAny(getDataTask, Task.Delay(ourFilterDataTimeout)).ConfigureAwait(false);
			if (completed != getDataTask) {
				logger.Warn("Timeout loading filter data for {0}. Filter not applied.", filterName);
				return;
			}

			try {
				// An existing string array is passed as is; other lists are copied. Only
				// ArgumentException is caught and logged; any other exception propagates to the
				// caller.
				filter.Select(values as string[] ?? values.ToArray());
			} catch (ArgumentException e) {
				logger.Error(e.Message);
			}
		}

		/// <summary>
		/// A null toggle means the snapshot lacks that filter, so the code warns instead of
		/// throwing.
		/// </summary>
		private static void ActivateToggle([CanBeNull] IToggleFilter toggle, string filterName, ILogger logger) {
			if (toggle == null) {
				logger.Warn("The {0} filter is not available for this snapshot.", filterName);
				return;
			}

			toggle.Activate();
		}

		/// <summary>
		/// Recursively builds anonymous objects for JSON. A child is kept only when its Percentage
		/// is at least minOwnTimePercent and its share of the root total is at least
		/// minTotalTimePercent; dropping a child drops its whole subtree. The node passed in is
		/// always emitted. children is null when the node reports no children, and an empty array
		/// when all of them were filtered out.
		/// </summary>
		private static object SerializeTreeNode(ITreeNode node, double minOwnTimePercent, double minTotalTimePercent, long rootTotalPayload) {
			object[] children = null;
			if (node.HasChildren && node.Children != null) {
				children = node.Children
					.Where(c => c.Percentage >= minOwnTimePercent && TotalTimePercent(c, rootTotalPayload) >= minTotalTimePercent)
					.Select(c => SerializeTreeNode(c, minOwnTimePercent, minTotalTimePercent, rootTotalPayload))
					.ToArray();
			}

			// @namespace escapes the C# keyword, so the JSON key is "namespace".
			return new {
				id = node.Id,
				fqn = new {
					@namespace = node.Fqn.Namespace,
					type = node.Fqn.TypeName,
					method = node.Fqn.MethodName,
				},
				totalPayload = node.TotalPayload,
				ownPayload = node.OwnPayload,
				units = node.PayloadUnits.ToString(),
				percentage = node.Percentage,
				isSystem = node.IsSystem,
				isRecursive = node.IsRecursiveFolded,
				hasChildren = node.HasChildren,
				children
			};
		}

		/// <summary>
		/// For example, a root total of 1000 and a node total of 50 give 5%. A root total of zero
		/// or less returns 0 instead of dividing, which still passes a 0 threshold.
		/// </summary>
		private static double TotalTimePercent(ITreeNode node, long rootTotalPayload) {
			if (rootTotalPayload <= 0)
				return 0;

			return node.TotalPayload * 100.0 / rootTotalPayload;
		}

		/// <summary>
		/// Checks causes in a fixed order: NodeId first, then an active time range, then filters,
		/// then a generic message. A request with both a NodeId and a time range gets the NodeId
		/// message.
		/// </summary>
		private static string BuildEmptyTreeMessage(IProfile profile, SnapshotTreeArgs args) {
			var activeFilters = DescribeActiveFilters(args);
			var timeInfo = profile.TimeInfo;
			var hasTimeRange = timeInfo?.SelectedRangeNs != null;

			if (args.NodeId.HasValue) {
				var msg = $"Subtree under NodeId {args.NodeId.Value} is empty — the node either has no further callees or the current filter set excluded them.";
				if (activeFilters != null) {
					msg += $" Active filters: {activeFilters}. Try dropping --nodeId to re-fetch the full tree, or relax the filters.";
				} else {
					msg += " Try dropping --nodeId to re-fetch the full tree and pick a different NodeId.";
				}

				return msg;
			}

			if (hasTimeRange) {
				if (activeFilters == null) {
					return "No call tree data in the selected time range. Widen the range or verify it overlaps with profiled activity.";
				}

				return $"No call tree data in the current selection. Time range is active, plus filters: {activeFilters}. Widen the range or drop filters one at a time.";
			}

			if (activeFilters != null) {
				return $"Call tree is empty for the current filter set: {activeFilters}. Likely one of the filters excluded all samples — e.g. filterEvent=memory on a CPU-only snapshot, filterThreadState=running with no running activity, or a thread/subsystem ID with no samples. Try dropping filters one at a time, or run `dotTraceGetSnapshotFilters` to confirm which filter values exist.";
			}

			return "Snapshot has no call tree data. This snapshot type may not include profiling samples (timeline-only events without sampling), or the underlying capture has no usable tree. Verify with `dotTraceGetSnapshotInfo`.";
		}

		/// <summary>
		/// Returns null when the filter object is absent or no filter is set, and callers treat
		/// null as "no filters active".
		/// </summary>
		private static string DescribeActiveFilters(SnapshotTreeArgs args) {
			var f = args.Filters;
			if (f == null) {
				return null;
			}

			var parts = new List<string>();
			if (!string.IsNullOrEmpty(f.FilterEvent)) {
				parts.Add($"event={f.FilterEvent}");
			}
			if (!string.IsNullOrEmpty(f.FilterThreadState)) {
				parts.Add($"threadState={f.FilterThreadState}");
			}
			if (!string.IsNullOrEmpty(f.FilterFileIoDirection)) {
				parts.Add($"fileioDirection={f.FilterFileIoDirection}");
			}

			AddEnum(parts, "threads", f.FilterThreads);
			AddEnum(parts, "subsystems", f.FilterSubsystems);
			AddEnum(parts, "fileIoFileNames", f.FilterFileIoFileNames);
			AddEnum(parts, "gcTypes", f.FilterGcTypes);
			AddEnum(parts, "gcGens", f.FilterGcGens);
			AddEnum(parts, "gcHeaps", f.FilterGcHeaps);
			AddEnum(parts, "allocatedTypes", f.FilterAllocatedTypes);
			AddEnum(parts, "activatingThreads", f.FilterActivatingThreads);
			AddEnum(parts, "cpuCores", f.FilterCpuCores);

			return parts.Count == 0 ? null : string.Join(", ", parts);
		}

		private static void AddEnum(List<string> parts, string name, IReadOnlyList<string> values) {
			if (values == null || values.Count == 0) {
				return;
			}

			// Lists up to three values and summarises more. For example, ["1","2","3"] gives
			// "threads=[1,2,3]", while five values give "threads=[5 items]".
			parts.Add(values.Count <= 3 ? $"{name}=[{string.Join(",", values)}]" : $"{name}=[{values.Count} items]");
		}

		/// <summary>
		/// Resolves user-provided interval type names (including aliases) to canonical names.
		/// </summary>
		private static HashSet<string> ResolveIntervalTypeNames(IReadOnlyList<string> filterValues) {
			// Duplicates collapse, so "gc" and "blocking-gc" yield a single "BlockingGC".
			var resolved = new HashSet<string>();
			foreach (var value in filterValues) {
				resolved.Add(ourIntervalAliases.TryGetValue(value, out var canonical) ? canonical : value);
			}

			return resolved;
		}

		/// <summary>
		/// Collects filter data for related toggle filters in parallel.
		/// Each item is a (filter, displayName) tuple.
		/// Returns radio item data with payload and availability.
		/// </summary>
		private static async Task<List<CompactFiltersFormatter.RadioItemData>> CollectRadioItemsAsync(params (IToggleFilter filter, string name)[] filters) {
			// All GetData calls start before the single await. TryGetFilterDataAsync catches its
			// own exceptions, so WhenAll here does not fault.
			var tasks = new Task<FilterData>[filters.Length];
			for (var i = 0; i < filters.Length; i++) {
				tasks[i] = TryGetFilterDataAsync(filters[i].filter);
			}

			await Task.WhenAll(tasks).ConfigureAwait(false);

			var result = new List<CompactFiltersFormatter.RadioItemData>(filters.Length);
			for (var i = 0; i < filters.Length; i++) {
				var name = filters[i].name;
				// A null filter is reported as unavailable. A null result from a present filter,
				// whether from a timeout or an error, is reported with IsTimeout set.
				if (filters[i].filter == null) {
					result.Add(new CompactFiltersFormatter.RadioItemData(name, 0, IsAvailable: false, IsActive: false, IsTimeout: false));
					continue;
				}

				var data = tasks[i].Result;
				result.Add(data != null
					? new CompactFiltersFormatter.RadioItemData(name, data.Payload, data.IsAvailable, IsActive: false, IsTimeout: false)
					: new CompactFiltersFormatter.RadioItemData(name, 0, IsAvailable: false, IsActive: false, IsTimeout: true));
			}

			return result;
		}

		/// <summary>
		/// Same as CollectRadioItemsAsync but returns null if collecting fails (for conditional groups like file I/O direction).
		/// </summary>
		[CanBeNull]
		private static async Task<List<CompactFiltersFormatter.RadioItemData>> CollectRadioItemsSafeAsync(params (IToggleFilter filter, string name)[] filters) {
			// Catches every exception type and returns null, which removes the group from the
			// output.
			try {
				return await CollectRadioItemsAsync(filters).ConfigureAwait(false);
			} catch {
				return null;
			}
		}

		/// <summary>
		/// Marks the item whose name matches <paramref name="activeName"/> as active.
		/// </summary>
		private static void MarkActive(List<CompactFiltersFormatter.RadioItemData> items, string activeName) {
			// Entries are replaced with new instances, not mutated. Matching ignores case and
			// marks every matching item. When nothing matches, for example with the "None"
			// fallback, all items stay inactive.
			for (var i = 0; i < items.Count; i++) {
				if (string.Equals(items[i].Name, activeName, StringComparison.OrdinalIgnoreCase)) {
					var item = items[i];
					items[i] = new CompactFiltersFormatter.RadioItemData(item.Name, item.Payload, item.IsAvailable, IsActive: true, item.IsTimeout);
				}
			}
		}

		/// <summary>
		/// Converts event-filter payloads to nanoseconds, except for MemoryAllocations which uses bytes.
		/// </summary>
		private static void ConvertEventPayloads(List<CompactFiltersFormatter.RadioItemData> items, Func<long, long> ticksToNs) {
			// Updates the list in place; the MemoryAllocations item is matched by name, ignoring
			// case.
			for (var i = 0; i < items.Count; i++) {
				var item = items[i];
				if (!string.Equals(item.Name, nameof(NTimelineDataModel.MemoryAllocations), StringComparison.OrdinalIgnoreCase)) {
					items[i] = new CompactFiltersFormatter.RadioItemData(item.Name, ticksToNs(item.Payload), item.IsAvailable, item.IsActive, item.IsTimeout);
				}
			}
		}

		/// <summary>
		/// Converts payloads to nanoseconds for all items (state and direction filters always use time).
		/// </summary>
		private static void ConvertAllPayloads(List<CompactFiltersFormatter.RadioItemData> items, Func<long, long> ticksToNs) {
			// Every item's payload is passed through the converter; with an unknown tick rate it
			// comes back unchanged.
			for (var i = 0; i < items.Count; i++) {
				var item = items[i];
				items[i] = new CompactFiltersFormatter.RadioItemData(item.Name, ticksToNs(item.Payload), item.IsAvailable, item.IsActive, item.IsTimeout);
			}
		}

		/// <summary>
		/// Tries to get enumerated filter data with timeout. Returns null on timeout or error.
		/// </summary>
		[CanBeNull]
		private static async Task<IEnumerable<EnumFilterData>> TryGetEnumFilterDataAsync([NotNull] IEnumFilter filter) {
			// Reading task.Result is safe after the task wins the race. If the task faulted,
			// Result throws an AggregateException, which the catch turns into null, just like a
			// timeout.
			try {
				var task = filter.GetData();
				var completed = await Task.WhenAny(task, Task.Delay(ourFilterDataTimeout)).ConfigureAwait(false);
				return completed == task ? task.Result : null;
			} catch {
				return null;
			}
		}

		/// <summary>
		/// Collects filter data for multiple toggle filters in parallel.
		/// </summary>
		private static async Task<object[]> CollectToggleFiltersAsync(params (IToggleFilter filter, string name)[] filters) {
			// Produces one JSON entry per filter, in input order, in one of three shapes:
			// {filterName, isAvailable:false} for a missing filter, the loaded flags and payload,
			// or {filterName, filterResult:"timeout"} for a timeout or error.
			var tasks = new Task<FilterData>[filters.Length];
			for (var i = 0; i < filters.Length; i++) {
				tasks[i] = TryGetFilterDataAsync(filters[i].filter);
			}

			await Task.WhenAll(tasks).ConfigureAwait(false);

			var result = new object[filters.Length];
			for (var i = 0; i < filters.Length; i++) {
				var name = filters[i].name;
				if (filters[i].filter == null) {
					result[i] = new { filterName = name, isAvailable = false };
					continue;
				}

				var data = tasks[i].Result;
				result[i] = data != null
					? (object)new { filterName = name, isEnabled = data.IsEnabled, payload = data.Payload, isFilterAvailable = data.IsAvailable }
					: new { filterName = name, filterResult = (string)"timeout" };
			}

			return result;
		}

		/// <summary>
		/// Returns null both when the group is missing and when collecting its items throws.
		/// </summary>
		private static async Task<object> TryGetFileIoDirectionFiltersAsync(IProfile profile) {
			try {
				var group = profile.Filter.ByFileIoDirection;
				if (group == null) {
					return null;
				}

				var activeName = group.ActiveFilter?.Name ?? "None";
				var available = await CollectToggleFiltersAsync(
					(group.None, "None"),
					(group.Read, "Read"),
					(group.Write, "Write")).ConfigureAwait(false);

				return new {
					active = activeName,
					available,
				};
			} catch {
				return null;
			}
		}

		/// <summary>
		/// Tries to get filter data with a timeout. Returns null if the filter is not supported or times out.
		/// </summary>
		private static async Task<FilterData> TryGetFilterDataAsync(IToggleFilter filter) {
			// A synchronous exception from GetData and a faulted task are both caught here;
			// reading Result on a faulted task throws an AggregateException, which also becomes
			// null.
			if (filter == null)
				return null;

			try {
				var getDataTask = filter.GetData();
				var completed = await Task.WhenAny(getDataTask, Task.Delay(ourFilterDataTimeout)).ConfigureAwait(false);
				if (completed != getDataTask) {
					return null;
				}

				return getDataTask.Result;
			} catch {
				return null;
			}
		}
	}
}
