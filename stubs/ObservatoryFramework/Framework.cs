/*
 * Stand-in for the host program's plug-in API (Observatory.Framework). The host and its API are
 * not available here; this holds only the types and members that ObservatoryEvaluator and the host
 * stand-in call, written from those callers. Journal property names follow the game's journal
 * fields, so the host stand-in can read journal lines straight into these types.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using Observatory.Framework.Files;
using Observatory.Framework.Files.Journal;
using Observatory.Framework.Files.ParameterTypes;
using Observatory.Framework.Interfaces;

namespace Observatory.Framework
{
    /// <summary>The host leaves this property out of the settings it shows.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SettingIgnoreAttribute : Attribute { }

    /// <summary>Label the host shows for a setting.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SettingDisplayNameAttribute : Attribute
    {
        public SettingDisplayNameAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    /// <summary>Starts a new group of settings under this label.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SettingNewGroupAttribute : Attribute
    {
        public SettingNewGroupAttribute(string label) { Label = label; }
        public string Label { get; }
    }

    /// <summary>A dictionary setting whose chosen key is stored in the named property.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SettingBackingValueAttribute : Attribute
    {
        public SettingBackingValueAttribute(string backingProperty) { BackingProperty = backingProperty; }
        public string BackingProperty { get; }
    }

    /// <summary>What the host shows in a plug-in's tab: its grid (Basic) or its own control (Panel).</summary>
    public class PluginUI
    {
        public enum UIType { None, Basic, Panel }

        public PluginUI(ObservableCollection<object> dataGrid)
        {
            PluginUIType = UIType.Basic;
            DataGrid = dataGrid;
        }

        public PluginUI(UIType uiType, object ui)
        {
            PluginUIType = uiType;
            UI = ui;
        }

        public UIType PluginUIType { get; }
        /// <summary>The control of a Panel UI.</summary>
        public object UI { get; }
        /// <summary>For a Basic UI: a template row whose properties are the grid's columns.</summary>
        public ObservableCollection<object> DataGrid { get; }
    }

    public class AboutInfo
    {
        public string FullName { get; set; }
        public string ShortName { get; set; }
        public string Description { get; set; }
        public string AuthorName { get; set; }
        public List<AboutLink> Links { get; set; }
    }

    public class AboutLink
    {
        public AboutLink(string url, string text) { Url = url; Text = text; }
        public string Url { get; }
        public string Text { get; }
    }

    /// <summary>The plug-in that sent a message.</summary>
    public class MessageSender
    {
        public Guid Guid { get; set; }
        public string ShortName { get; set; }
        public string FullName { get; set; }
        public string Version { get; set; }
    }

    public class PluginMessage
    {
        public PluginMessage(string messageType, Dictionary<string, object> messagePayload = null, Guid? inReplyTo = null)
        {
            MessageType = messageType;
            MessagePayload = messagePayload;
            InReplyTo = inReplyTo;
        }

        public string MessageType { get; }
        public Dictionary<string, object> MessagePayload { get; }
        public Guid? InReplyTo { get; }
    }

    [Flags]
    public enum NotificationRendering
    {
        NativeVisual = 1,
        NativeVocal = 2,
        PluginNotifier = 4,
    }

    public class NotificationArgs
    {
        public string Title { get; set; }
        public string Detail { get; set; }
        public string Sender { get; set; }
        public NotificationRendering Rendering { get; set; } = NotificationRendering.NativeVisual;
        /// <summary>Position on screen in percent of its width and height; negative lets the host choose.</summary>
        public double XPos { get; set; } = -1;
        public double YPos { get; set; } = -1;
        /// <summary>Milliseconds on screen; 0 keeps it until it is cancelled.</summary>
        public int Timeout { get; set; } = 8000;
    }

    [Flags]
    public enum LogMonitorState
    {
        Idle = 0,
        Realtime = 1,
        Batch = 2,
        PreRead = 4,
    }

    public class LogMonitorStateChangedEventArgs : EventArgs
    {
        public LogMonitorState PreviousState { get; set; }
        public LogMonitorState NewState { get; set; }
    }
}

namespace Observatory.Framework.Interfaces
{
    public interface IObservatoryPlugin
    {
        string Name { get; }
        string ShortName { get; }
        string Version { get; }
        PluginUI PluginUI { get; }
        AboutInfo AboutInfo { get; }
        /// <summary>The host hands saved settings back through this before Load.</summary>
        object Settings { get; set; }
        void Load(IObservatoryCore observatoryCore);
        void ObservatoryReady();
        void HandlePluginMessage(MessageSender sender, PluginMessage messageArgs);
    }

    public interface IObservatoryWorker : IObservatoryPlugin
    {
        void JournalEvent<TJournal>(TJournal journal) where TJournal : JournalBase;
        void StatusChange(Status status);
        void LogMonitorStateChanged(LogMonitorStateChangedEventArgs args);
    }

    public interface IObservatoryCore
    {
        string Version { get; }
        HttpClient HttpClient { get; }
        /// <summary>The calling plug-in's own data folder.</summary>
        string PluginStorageFolder { get; }
        bool IsLogMonitorBatchReading { get; }
        Guid SendNotification(NotificationArgs notificationArgs);
        void UpdateNotification(Guid id, NotificationArgs notificationArgs);
        void CancelNotification(Guid id);
        /// <summary>To every other plug-in.</summary>
        void SendPluginMessage(IObservatoryPlugin plugin, PluginMessage message);
        /// <summary>To the plug-in with that Guid.</summary>
        void SendPluginMessage(IObservatoryPlugin plugin, Guid targetPlugin, PluginMessage message);
        /// <summary>Asks the host to theme a form or control.</summary>
        void RegisterControl(object control);
        void UnregisterControl(object control);
        void FocusPlugin(string pluginName);
        void ClearGrid(IObservatoryWorker worker, object templateItem);
        void AddGridItems(IObservatoryWorker worker, IEnumerable<object> items);
        void ExecuteOnUIThread(Action action);
    }
}

namespace Observatory.Framework.Files
{
    /// <summary>A line of the game's status file.</summary>
    public class Status : JournalBase
    {
        /// <summary>0 none, 1 right panel, 2 left panel, 3 comms, 4 role panel, 5 station, 6 galaxy map, 7 system map, 8 orrery, 9 FSS, 10 DSS, 11 codex.</summary>
        public int GuiFocus { get; set; }
        public StatusDestination Destination { get; set; }
    }
}

namespace Observatory.Framework.Files.ParameterTypes
{
    public class StatusDestination
    {
        public ulong System { get; set; }
        public int Body { get; set; }
        public string Name { get; set; }
    }

    public class Signal
    {
        public string Type { get; set; }
        public int Count { get; set; }
    }
}

namespace Observatory.Framework.Files.Journal
{
    public class JournalBase
    {
        public string Event { get; set; }
        public DateTime Timestamp { get; set; }
    }

    public class FileHeader : JournalBase
    {
        public bool Odyssey { get; set; }
    }

    public class LoadGame : JournalBase
    {
        public bool Odyssey { get; set; }
    }

    public class FSDJump : JournalBase
    {
        public string StarSystem { get; set; }
        public ulong SystemAddress { get; set; }
    }

    public class Location : FSDJump { }

    public class CarrierJump : FSDJump
    {
        public bool Docked { get; set; }
        public bool OnFoot { get; set; }
    }

    public class FSSDiscoveryScan : JournalBase
    {
        public ulong SystemAddress { get; set; }
        public int BodyCount { get; set; }
    }

    public class FSSAllBodiesFound : JournalBase
    {
        public ulong SystemAddress { get; set; }
    }

    public class Scan : JournalBase
    {
        public string ScanType { get; set; }
        public string BodyName { get; set; }
        public int BodyID { get; set; }
        public ulong SystemAddress { get; set; }
        public double DistanceFromArrivalLS { get; set; }
        public string StarType { get; set; }
        public double StellarMass { get; set; }
        public string PlanetClass { get; set; }
        public string TerraformState { get; set; }
        public string AtmosphereType { get; set; }
        public string Volcanism { get; set; }
        public double MassEM { get; set; }
        public double SurfaceGravity { get; set; }
        public float SurfacePressure { get; set; }
        public bool Landable { get; set; }
        public bool WasDiscovered { get; set; }
        public bool WasMapped { get; set; }
        public bool WasFootfalled { get; set; }
    }

    public class SAAScanComplete : JournalBase
    {
        public ulong SystemAddress { get; set; }
        public int BodyID { get; set; }
        public int ProbesUsed { get; set; }
        public int EfficiencyTarget { get; set; }
    }

    public class FSSBodySignals : JournalBase
    {
        public ulong SystemAddress { get; set; }
        public int BodyID { get; set; }
        public List<Signal> Signals { get; set; }
    }

    public class SAASignalsFound : FSSBodySignals { }
}
