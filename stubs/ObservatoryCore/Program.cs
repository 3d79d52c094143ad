/*
 * Stand-in for the host program that loads ObservatoryEvaluator. The real host is not available
 * here and is not rebuilt: this does the host's part for the plug-in and no more. It loads the
 * plug-in from plugins/ObservatoryEvaluator.dll beside it, hands it the settings saved by an earlier
 * run, shows the plug-in's UI and its settings in one window, and feeds it the journal files named
 * on the command line. Notifications and plug-in messages are printed to standard output.
 *
 *   ObservatoryCore.exe [--read-all] [--exit] journal...
 *     --read-all  feeds the journals once more as a batch read, as the Read All button does
 *     --exit      closes the window (saving the settings) once the journals are fed
 *
 * A journal line whose event is "Status" is a line of the game's status file; one whose event is
 * "PluginMessage" stands in for a message of another plug-in (SenderGuid, SenderName,
 * SenderVersion, MessageType, MessagePayload). The environment setting OBSERVATORY_DATA moves the
 * data folder that holds one folder per plug-in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Windows.Forms;
using Observatory.Framework;
using Observatory.Framework.Files;
using Observatory.Framework.Files.Journal;
using Observatory.Framework.Interfaces;

namespace ObservatoryCore
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new HostForm(args.Where(arg => !arg.StartsWith("--")).ToList(), args.Contains("--read-all"), args.Contains("--exit")));
        }
    }

    public class HostForm : Form, IObservatoryCore
    {
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
        private static readonly Type[] JournalTypes = typeof(JournalBase).Assembly.GetTypes().Where(type => type.Namespace == typeof(JournalBase).Namespace).ToArray();

        private readonly IObservatoryWorker plugin;
        private readonly string storageFolder;
        private readonly List<string> journals;
        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        private readonly ListBox notifications = new ListBox { Dock = DockStyle.Bottom, Height = 140 };
        private DataGridView grid;
        private LogMonitorState state = LogMonitorState.Idle;

        public HostForm(List<string> journalFiles, bool readAll, bool exit)
        {
            journals = journalFiles;
            Text = "Observatory (host stand-in)";
            Size = new System.Drawing.Size(1100, 750);
            var readAllButton = new Button { Text = "Read All", Dock = DockStyle.Top };
            readAllButton.Click += (sender, e) => ReadAll();
            Controls.Add(tabs);
            Controls.Add(readAllButton);
            Controls.Add(notifications);

            // Only this one assembly is loaded, and only its first exported worker type is
            // created; the real host loads every plug-in it finds in its plugins folder.
            Assembly assembly = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "plugins", "ObservatoryEvaluator.dll"));
            plugin = (IObservatoryWorker)Activator.CreateInstance(assembly.GetExportedTypes().First(type => !type.IsAbstract && typeof(IObservatoryWorker).IsAssignableFrom(type)));
            string dataFolder = Environment.GetEnvironmentVariable("OBSERVATORY_DATA")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ObservatoryCore");
            storageFolder = Path.Combine(dataFolder, plugin.ShortName);
            Directory.CreateDirectory(storageFolder);
            string settingsFile = Path.Combine(storageFolder, "settings.json");
            if (File.Exists(settingsFile))
                plugin.Settings = JsonSerializer.Deserialize(File.ReadAllText(settingsFile), plugin.Settings.GetType());

            plugin.Load(this);
            tabs.TabPages.Add(PluginTab());
            tabs.TabPages.Add(SettingsTab());
            plugin.ObservatoryReady();

            Shown += (sender, e) =>
            {
                SetState(LogMonitorState.Realtime);
                FeedJournals();
                if (readAll)
                    ReadAll();
                if (exit)
                    Close();
            };
            FormClosing += (sender, e) => File.WriteAllText(settingsFile, JsonSerializer.Serialize(plugin.Settings, plugin.Settings.GetType(), new JsonSerializerOptions { WriteIndented = true }));
        }

        private TabPage PluginTab()
        {
            var page = new TabPage(plugin.Name);
            if (plugin.PluginUI.PluginUIType == PluginUI.UIType.Basic)
            {
                grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells };
                foreach (PropertyInfo property in plugin.PluginUI.DataGrid[0].GetType().GetProperties())
                    grid.Columns.Add(property.Name, property.Name);
                page.Controls.Add(grid);
            }
            else if (plugin.PluginUI.PluginUIType == PluginUI.UIType.Panel)
            {
                page.Controls.Add((Control)plugin.PluginUI.UI);
            }
            return page;
        }

        private TabPage SettingsTab()
        {
            var page = new TabPage("Settings");
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            foreach (PropertyInfo property in plugin.Settings.GetType().GetProperties().Where(property => property.PropertyType == typeof(Action)))
            {
                var button = new Button { AutoSize = true, Text = property.GetCustomAttribute<SettingDisplayNameAttribute>()?.Name ?? property.Name };
                button.Click += (sender, e) => ((Action)property.GetValue(plugin.Settings))();
                buttons.Controls.Add(button);
            }
            page.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = plugin.Settings });
            page.Controls.Add(buttons);
            return page;
        }

        private void ReadAll()
        {
            SetState(LogMonitorState.Batch);
            FeedJournals();
            SetState(LogMonitorState.Realtime);
        }

        private void SetState(LogMonitorState newState)
        {
            var args = new LogMonitorStateChangedEventArgs { PreviousState = state, NewState = newState };
            state = newState;
            Log($"LOGMONITOR {args.PreviousState} -> {args.NewState}");
            plugin.LogMonitorStateChanged(args);
        }

        private void FeedJournals()
        {
            foreach (string line in journals.SelectMany(File.ReadLines).Where(line => line.Trim().Length > 0))
            {
                try
                {
                    FeedLine(plugin, line);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine($"Line not fed ({(ex.InnerException ?? ex).Message}): {line}");
                }
            }
        }

        /// <summary>
        /// Hands one journal line to the plug-in as the host does.
        /// </summary>
        public static void FeedLine(IObservatoryWorker plugin, string line)
        {
            string eventName;
            using (JsonDocument document = JsonDocument.Parse(line))
                eventName = document.RootElement.GetProperty("event").GetString();
            if (eventName == "Status")
            {
                plugin.StatusChange(JsonSerializer.Deserialize<Status>(line, JsonOptions));
            }
            else if (eventName == "PluginMessage")
            {
                var message = JsonSerializer.Deserialize<JournalPluginMessage>(line, JsonOptions);
                var sender = new MessageSender { Guid = message.SenderGuid, ShortName = message.SenderName, FullName = message.SenderName, Version = message.SenderVersion };
                plugin.HandlePluginMessage(sender, new PluginMessage(message.MessageType, message.MessagePayload?.ToDictionary(pair => pair.Key, pair => Plain(pair.Value))));
            }
            else
            {
                Type type = JournalTypes.FirstOrDefault(journalType => string.Equals(journalType.Name, eventName, StringComparison.OrdinalIgnoreCase)) ?? typeof(JournalBase);
                typeof(IObservatoryWorker).GetMethod(nameof(IObservatoryWorker.JournalEvent)).MakeGenericMethod(type)
                    .Invoke(plugin, new[] { JsonSerializer.Deserialize(line, type, JsonOptions) });
            }
        }

        /// <summary>
        /// A JSON value as the plain value another plug-in would send.
        /// </summary>
        private static object Plain(JsonElement value)
        {
            switch (value.ValueKind)
            {
                case JsonValueKind.Number: return value.TryGetInt64(out long integer) ? integer : (object)value.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.String: return value.GetString();
                default: return null;
            }
        }

        private void Log(string text)
        {
            Console.WriteLine(text);
            ExecuteOnUIThread(() => notifications.Items.Add(text));
        }

        private void ShowNotification(string verb, Guid id, NotificationArgs args)
        {
            Log($"{verb} {id} [{args.Rendering}] {args.Title} | {args.Detail?.Replace(Environment.NewLine, " / ")} | at {args.XPos},{args.YPos} | timeout {args.Timeout}");
        }

        private static string Payload(PluginMessage message)
        {
            return message.MessagePayload == null ? "" : string.Join(", ", message.MessagePayload.Select(pair => $"{pair.Key}={pair.Value}"));
        }

        public string Version => typeof(HostForm).Assembly.GetName().Version.ToString();

        public HttpClient HttpClient { get; } = new HttpClient();

        public string PluginStorageFolder => storageFolder;

        public bool IsLogMonitorBatchReading => state.HasFlag(LogMonitorState.Batch);

        /// <summary>
        /// Nothing is shown on screen or spoken here: the notification is only printed and listed
        /// under a fresh id, while the real host can show a pop-up or read it aloud as the
        /// Rendering flags ask.
        /// </summary>
        public Guid SendNotification(NotificationArgs notificationArgs)
        {
            Guid id = Guid.NewGuid();
            ShowNotification("NOTIFY", id, notificationArgs);
            return id;
        }

        /// <summary>
        /// Only printed, as CancelNotification below is; the real host changes or closes a
        /// notification it is showing.
        /// </summary>
        public void UpdateNotification(Guid id, NotificationArgs notificationArgs) => ShowNotification("UPDATE", id, notificationArgs);

        public void CancelNotification(Guid id) => Log($"CANCEL {id}");

        // This stand-in loads one plug-in, so a message has no other plug-in to go to: it is printed.
        public void SendPluginMessage(IObservatoryPlugin sender, PluginMessage message) => Log($"MESSAGE {sender.ShortName} -> all: {message.MessageType} {Payload(message)}");

        public void SendPluginMessage(IObservatoryPlugin sender, Guid targetPlugin, PluginMessage message) => Log($"MESSAGE {sender.ShortName} -> {targetPlugin}: {message.MessageType} {Payload(message)}");

        // The host's theming of forms and controls is not rebuilt.
        public void RegisterControl(object control) { }

        public void UnregisterControl(object control) { }

        /// <summary>
        /// The name is ignored and the first tab, the plug-in's own, is always selected; the real
        /// host selects the tab of the plug-in with that name.
        /// </summary>
        public void FocusPlugin(string pluginName) => ExecuteOnUIThread(() => tabs.SelectedIndex = 0);

        /// <summary>
        /// The worker and template item are ignored and the single grid is emptied; the real host
        /// clears the grid that belongs to the calling worker.
        /// </summary>
        public void ClearGrid(IObservatoryWorker worker, object templateItem) => ExecuteOnUIThread(() => grid.Rows.Clear());

        /// <summary>
        /// The worker is ignored here too, so rows always go to the single grid rather than to the
        /// calling worker's grid as in the real host.
        /// </summary>
        public void AddGridItems(IObservatoryWorker worker, IEnumerable<object> items)
        {
            var rows = items.Select(item => item.GetType().GetProperties().Select(property => property.GetValue(item)).ToArray()).ToList();
            ExecuteOnUIThread(() => rows.ForEach(row => grid.Rows.Add(row)));
        }

        public void ExecuteOnUIThread(Action action)
        {
            if (InvokeRequired)
                Invoke(action);
            else
                action();
        }

        private class JournalPluginMessage
        {
            public Guid SenderGuid { get; set; }
            public string SenderName { get; set; }
            public string SenderVersion { get; set; }
            public string MessageType { get; set; }
            public Dictionary<string, JsonElement> MessagePayload { get; set; }
        }
    }
}
