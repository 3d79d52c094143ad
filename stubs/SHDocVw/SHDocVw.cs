/*
 * Stand-in for the Internet Explorer COM interop (SHDocVw) that PluginWebBrowser.ApplyZoom calls.
 * There is no COM here: these plain types hold only the called members so the plug-in compiles.
 * The plug-in calls ApplyZoom on Windows only; a Windows build references the real interop instead.
 */
namespace SHDocVw
{
    public enum OLECMDID
    {
        OLECMDID_OPTICAL_ZOOM = 63,
    }

    public enum OLECMDEXECOPT
    {
        OLECMDEXECOPT_DODEFAULT = 0,
    }

    public interface IWebBrowser2
    {
        void ExecWB(OLECMDID cmdID, OLECMDEXECOPT cmdexecopt, ref object pvaIn, ref object pvaOut);
    }

    public interface InternetExplorer : IWebBrowser2 { }
}
