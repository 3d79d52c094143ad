/*
 * Contract for a view that renders document text into a host Panel, covering sizing, zoom,
 * visibility, scrolling, custom URI-scheme callbacks, and element lookup or update by id.
 */
using System;
using System.Windows.Forms;

namespace GALDERO.Observatory
{
    interface IUIView
    {
        void SetPanel(Panel panel);
        void SetWidthHeight(int width, int height);
        void ApplyZoom(int zoom);
        void ScrollToLine(string thelineid);
        void SetVisible(bool visible);
        void SetDocument(string text);
        void AddSchemeHandler(string scheme, Func<Uri, bool> handler);
        bool HideObjectByID(string id);
        string GetElementByIdGetAttribute(string id, string attr);
        bool SetElementContent(string id, string content);
    }
}
