using System.Linq;
using WeifenLuo.WinFormsUI.Docking;

namespace ObveTro.NET.Classes
{
    public static class DockContentCollectionExtensions
    {
        /// <summary>
        /// Takes every content off its dock panel, so a layout can be loaded into the empty panel.
        /// The forms stay alive for the layout's callback; the float windows left empty are disposed.
        /// </summary>
        public static void RemoveAll(this DockContentCollection contents)
        {
            DockPanel panel = null;
            foreach (IDockContent content in contents.ToArray())
            {
                panel = content.DockHandler.DockPanel;
                content.DockHandler.DockPanel = null;
            }
            if (panel != null)
            {
                foreach (FloatWindow window in panel.FloatWindows.ToArray())
                {
                    window.Dispose();
                }
            }
        }
    }
}
