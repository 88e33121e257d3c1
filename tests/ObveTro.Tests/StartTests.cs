/*
 * Checks where the main form docks the Structure, Properties, Help, Archive and Log windows, and
 * that startup wrote "ObveTro started" to the log. The dock assertions run inside App.Run with the
 * forms.
 */
using ObveTro.NET;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace ObveTro.Tests
{
    public class StartTests
    {
        [Fact]
        public void The_main_form_docks_the_five_windows_where_its_constructor_puts_them()
        {
            Form1 form = App.MainForm;
            App.Run(() =>
            {
                Assert.Same(form.dockPanel1, StructureForm.Instance.DockPanel);
                Assert.Equal(DockState.Document, StructureForm.Instance.DockState);
                Assert.Equal(DockState.DockRight, PropertiesForm.Instance.DockState);
                Assert.Equal(DockState.DockRight, HelpForm.Instance.DockState);
                Assert.Equal(DockState.DockRight, ArchiveForm.Instance.DockState);
                Assert.Equal(DockState.DockBottom, LogForm.Instance.DockState);
            });
            Assert.Contains("ObveTro started", App.LogLines());
        }
    }
}
