using System;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    /// <summary>
    /// Width and height of the painted frame, from the engine's Paint event.
    /// </summary>
    public class CefRenderingEventArgs : EventArgs
    {
        public CefRenderingEventArgs(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }
    }
}
