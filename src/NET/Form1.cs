/*
 * Main docking window of the editor: it opens an XSD schema as the model, keeps an instance path
 * beside it, saves the structure tree as XML and runs export steps whose result goes to the
 * archive window. Opening a model, through the dialog or the recent-files menu, points the
 * instance at Instance.xml in the model's folder, updates the windows and the recent list, and
 * enables the save, load and export items only while the model file exists. Most export handlers
 * save the instance first, so they read what DoSaveInstance wrote last. Tool windows are
 * singletons docked into dockPanel1. Their layout persists to a .config file beside the
 * executable, while the recent list and a clear-on-exit flag persist under a current-user registry
 * key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Diagnostics;
using ObveTro.NET.Classes;
using WeifenLuo.WinFormsUI.Docking;

namespace ObveTro.NET {
  public class Form1 : Form {
    /// <summary>
    /// Characters of the current culture's list separator, read once when the class is first used.
    /// </summary>
    private static char[] ListSeparator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator.ToCharArray();

    /// <summary>
    /// Path under HKEY_CURRENT_USER that holds the delSubkey flag; the recent-file list lives in
    /// its MRU subkey.
    /// </summary>
    private static String mruRegKey = "SOFTWARE\\Northwind Academy\\ObveTro";
    /// <summary>
    /// Recent-model list, loaded from and saved to the MRU subkey; clicking an entry calls
    /// OnMruFile.
    /// </summary>
    private MruStripMenu mruMenu;
    private string       instancePath;
    /// <summary>
    /// Sampled on each timer1 tick to drive the status-bar progress bar.
    /// </summary>
    private CpuUsage     cpu = new CpuUsage();
    /// <summary>
    /// Maps persist strings in a saved layout back to the singleton windows; passed to LoadFromXml
    /// when a layout is restored.
    /// </summary>
    private DeserializeDockContent fDeserializeDockContent = null;

    public Form1() {
      InitializeComponent();

      Trace.AutoFlush = true;
      Trace.Listeners.Add(Program.listener);

      try {
        fDeserializeDockContent = new DeserializeDockContent(GetContentFromPersistString);
      } catch(Exception e) {
        Debug.WriteLine(e.Message);
      }
      // No instance path exists until a model is opened or an instance is saved.
      instance = ""; 
      openModelDialog.InitialDirectory = Application.StartupPath;
      openInstanceDialog.InitialDirectory = Application.StartupPath;
      saveInstanceDialog.InitialDirectory = Application.StartupPath;

      // Windows are added to the panel first and then moved to their default positions; a saved
      // layout loaded in Form1_Load replaces these positions.
      StructureForm.Instance.Show(dockPanel1);
      PropertiesForm.Instance.Show(dockPanel1);
      HelpForm.Instance.Show(dockPanel1);
      ArchiveForm.Instance.Show(dockPanel1);
      LogForm.Instance.Show(dockPanel1);

      StructureForm.Instance.DockTo(dockPanel1, DockStyle.Fill);
      PropertiesForm.Instance.DockTo(dockPanel1, DockStyle.Right);
      HelpForm.Instance.DockTo(dockPanel1, DockStyle.Right);
      ArchiveForm.Instance.DockTo(dockPanel1, DockStyle.Right);
      LogForm.Instance.DockTo(dockPanel1, DockStyle.Bottom);

      // OpenSubKey returns null when the key has never been written, which leaves the
      // clear-on-exit item unchecked.
      Microsoft.Win32.RegistryKey regSub = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Form1.mruRegKey);
      if(regSub != null) {
        // A missing value reads as 0; any nonzero delSubkey counts as checked.
        menuClearRegistryOnExit.Checked = !((int)regSub.GetValue("delSubkey", 0) == 0);
        regSub.Close();
      }

      // Built on menuFile and menuRecentFile and stored under the MRU subkey, so the list survives
      // restarts.
      mruMenu = new MruStripMenuInline(menuFile, menuRecentFile, new MruStripMenu.ClickedHandler(OnMruFile), Form1.mruRegKey + "\\MRU", 16);
      mruMenu.LoadFromRegistry();

      Debug.WriteLine("ObveTro started");
    }
    private string instance {
      get { return this.instancePath; }
      set { this.instancePath = value; }
    }
    #region ToolStripMenuItem Event Handlers
    /// <summary>
    /// Hidden TEST item: loads the bundled schema from the startup folder, saves the tree to
    /// instance.xml there, runs the export on it and shows the manifest found beside the model.
    /// </summary>
    private void BlackBoard_MenuItem_Click(object sender, EventArgs e) {
      StructureForm.Instance.Model = Path.Combine(Application.StartupPath, "4cid_v11.xsd");
      DoOpenModel(StructureForm.Instance.Model);
      DoSaveInstance(Path.Combine(Application.StartupPath, "instance.xml"));
      // DoSaveInstance has just set instance, so the export reads the file written on the line
      // above.
      string content = BlackboardExport.Execute(instance);
      XmlForm.Instance.webBrowser1.Url = new Uri("file:///" + Path.Combine(Path.GetDirectoryName(StructureForm.Instance.Model), "imsmanifest.xml"));
      ArchiveForm.Instance.Content = content;
    }
    private void Form1_FormClosed(object sender, FormClosedEventArgs e) {
      Debug.WriteLine("Form1.Closed");
    }
    /// <summary>
    /// The flag is written before any delete so the next start shows the same check state;
    /// CreateSubKey makes the key if it is missing. DeleteSubKey with false does nothing when the
    /// MRU subkey is absent.
    /// </summary>
    private void Form1_FormClosing(object sender, FormClosingEventArgs e) {
      Microsoft.Win32.RegistryKey regSub = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Form1.mruRegKey);
      if(regSub != null) {
        regSub.SetValue("delSubkey", (menuClearRegistryOnExit.Checked ? 1 : 0));
        regSub.Close();
      }
      if(menuClearRegistryOnExit.Checked) {
        Microsoft.Win32.RegistryKey reg = Microsoft.Win32.Registry.CurrentUser;
        reg.DeleteSubKey(Form1.mruRegKey + "\\MRU", false);
      }
      base.OnClosing(e);
    }
    /// <summary>
    /// Restores the saved layout through the menu handler, then starts CPU sampling.
    /// </summary>
    private void Form1_Load(object sender, EventArgs e) {
      restoreLayoutToolStripMenuItem.PerformClick();
      this.timer1.Enabled = true;
    }
    /// <summary>
    /// Hidden TEST item that follows the same steps as BlackBoard_MenuItem_Click but runs the other
    /// export class and shows the file it produces.
    /// </summary>
    private void Moodle_MenuItem_Click(object sender, EventArgs e) {
      StructureForm.Instance.Model = Path.Combine(Application.StartupPath, "4cid_v11.xsd");
      DoOpenModel(StructureForm.Instance.Model);
      DoSaveInstance(Path.Combine(Application.StartupPath, "instance.xml"));
      string content = MoodleExport.Execute(instance);
      XmlForm.Instance.webBrowser1.Url = new Uri("file:///" + Path.Combine(Path.GetDirectoryName(StructureForm.Instance.Model), "moodle.xml"));
      ArchiveForm.Instance.Content = content;
    }
    private void archiveToolStripMenuItem_Click(object sender, EventArgs e) {
      ViewOrClose(sender, ArchiveForm.Instance);
    }
    /// <summary>
    /// Saves the tree, then runs the script file, whose path resolves against the current
    /// directory, with the zip library referenced. The script receives the instance path, and its
    /// string result goes to the archive window.
    /// </summary>
    private void blackboardExportToolStripMenuItem_Click(object sender, EventArgs e) {
      DoSaveInstance(Path.Combine(Application.StartupPath, "instance.xml"));
      using(ScriptHelper script = new ScriptHelper()) {
        script.Filename = @"Scripts\BlackboardExport.cs";
        script.DebugBuild = true;
        script.Additional = new string[] { "Ionic.Zip" };
        string content = (string)script.Execute(new object[] { instance });
        // The manifest is looked up beside the instance, which DoSaveInstance has just set to the
        // startup folder.
        XmlForm.Instance.webBrowser1.Url = new Uri("file:///" + Path.Combine(Path.GetDirectoryName(instance), "imsmanifest.xml"));
        ArchiveForm.Instance.Content = content;
      }
    }
    private void contentToolStripMenuItem_Click(object sender, EventArgs e) {
      ViewOrClose(sender, WysiwygForm.Instance);
    }
    private void exitToolStripMenuItem_Click(object sender, EventArgs e) {
      Application.Exit();
    }
    private void helpToolStripMenuItem_Click(object sender, EventArgs e) {
      ViewOrClose(sender, HelpForm.Instance);
    }
    /// <summary>
    /// Replaces the model tree with the chosen file and rebinds the structure view to the root's
    /// children, fully expanded; the instance path is left unchanged.
    /// </summary>
    private void loadInstanceToolStripMenuItem_Click(object sender, EventArgs e) {
      if (openInstanceDialog.ShowDialog() == DialogResult.OK) {
        Data.XmlModel.fromXml(openInstanceDialog.FileName);
        StructureForm.Collection = Data.XmlModel.Root.Children;
        StructureForm.Structure.ExpandAll();
      }
    }
    private void moodleExportToolStripMenuItem_Click(object sender, EventArgs e) {
      DoSaveInstance(Path.Combine(Application.StartupPath, "instance.xml"));
      using(ScriptHelper script = new ScriptHelper()) {
        script.Filename = @"Scripts\MoodleExport.cs";
        script.DebugBuild = true;
        script.Additional = new string[] { "Ionic.Zip" };
        // Unlike the other script export, this call passes an extra true to Execute.
        string content = (string)script.Execute(new object[] { instance }, true);
        XmlForm.Instance.webBrowser1.Url = new Uri("file:///" + Path.Combine(Path.GetDirectoryName(instance), "moodle.xml"));
        ArchiveForm.Instance.Content = content;
      }
    }

    /// <summary>
    /// Menus are refreshed and the schema tree dumped only when a model was chosen.
    /// </summary>
    private void openModelToolStripMenuItem_Click(object sender, EventArgs e) {
      if (DoOpenModel()) {
        DoUpdateMenus();
        Data.XsdModel.DumpTree();
      }
    }
    private void previewToolStripMenuItem_Click(object sender, EventArgs e) {
      ViewOrClose(sender, PrintPreviewForm.Instance);
    }
    private void propertiesToolStripMenuItem_Click(object sender, EventArgs e) {
      ViewOrClose(sender, PropertiesForm.Instance);
    }
    /// <summary>
    /// The layout file is the executable path with its extension swapped, e.g. ObveTro.exe
    /// gives ObveTro.config. All contents are removed first because the dock panel loads a
    /// layout only into an empty panel.
    /// </summary>
    private void restoreLayoutToolStripMenuItem_Click(object sender, EventArgs e) {
      string configFile = Path.ChangeExtension(Application.ExecutablePath, ".config");
      if (File.Exists(configFile)) {
        this.CloseAllDocuments();
        dockPanel1.LoadFromXml(configFile, fDeserializeDockContent);
      }
    }
    private void saveInstanceToolStripMenuItem_Click(object sender, EventArgs e) {
      if (saveInstanceDialog.ShowDialog() == DialogResult.OK) {
        DoSaveInstance(saveInstanceDialog.FileName);
        DoUpdateMenus();
      }
    }
    /// <summary>
    /// Writes to the same file that restoreLayout reads, overwriting it.
    /// </summary>
    private void saveLayoutToolStripMenuItem_Click(object sender, EventArgs e) {
      string configFile = Path.ChangeExtension(Application.ExecutablePath, ".config");
      dockPanel1.SaveAsXml(configFile);
    }
    private void structureToolStripMenuItem_Click(object sender, EventArgs e) {
      ViewOrClose(sender, StructureForm.Instance);
    }
    /// <summary>
    /// Hidden item: clears the Xml window and runs the export without saving first, so it reads
    /// whatever instance was saved last.
    /// </summary>
    private void testExportToolStripMenuItem_Click(object sender, EventArgs e) {
      using(ScriptHelper script = new ScriptHelper()) {
        XmlForm.Instance.Blank();
        string content = BlackboardExport.Execute(instance);
        XmlForm.Instance.webBrowser1.Url = new Uri("file:///" + Path.Combine(Path.GetDirectoryName(StructureForm.Instance.Model), "imsmanifest.xml"));
        ArchiveForm.Instance.Content = content;
      }
    }
    /// <summary>
    /// Values outside 0 to 100, such as a negative result, are dropped because setting Value
    /// outside the bar's Minimum and Maximum, 0 and 100 by default, throws.
    /// </summary>
    private void timer1_Tick(object sender, EventArgs e) {
      short usage = this.cpu.GetUsage();
      if(usage >= 0 && usage <= 100)
        this.toolStripProgressBar1.Value = usage;
    }
    /// <summary>
    /// Refreshes each View check mark as the menu opens: a window counts as open unless it is
    /// Hidden or Unknown. ViewOrClose reads these marks to decide whether to hide a window.
    /// </summary>
    private void viewToolStripMenuItem_DropDownOpening(object sender, EventArgs e) {
      structureToolStripMenuItem.Checked = !(StructureForm.Instance.DockState == DockState.Hidden || StructureForm.Instance.DockState == DockState.Unknown);
      propertiesToolStripMenuItem.Checked = !(PropertiesForm.Instance.DockState == DockState.Hidden || PropertiesForm.Instance.DockState == DockState.Unknown);
      xmlToolStripMenuItem.Checked = !(XmlForm.Instance.DockState == DockState.Hidden || XmlForm.Instance.DockState == DockState.Unknown);
      helpToolStripMenuItem.Checked = !(HelpForm.Instance.DockState == DockState.Hidden || HelpForm.Instance.DockState == DockState.Unknown);
      archiveToolStripMenuItem.Checked = !(ArchiveForm.Instance.DockState == DockState.Hidden || ArchiveForm.Instance.DockState == DockState.Unknown);
      wysiwygToolStripMenuItem.Checked = !(WysiwygForm.Instance.DockState == DockState.Hidden || WysiwygForm.Instance.DockState == DockState.Unknown);
      printPreviewToolStripMenuItem.Checked = !(PrintPreviewForm.Instance.DockState == DockState.Hidden || PrintPreviewForm.Instance.DockState == DockState.Unknown);
      logToolStripMenuItem.Checked = !(LogForm.Instance.DockState == DockState.Hidden || LogForm.Instance.DockState == DockState.Unknown);
      xsdToolStripMenuItem.Checked = !(XsdForm.Instance.DockState == DockState.Hidden || XsdForm.Instance.DockState == DockState.Unknown);
    }
    private void xmlToolStripMenuItem_Click(object sender, EventArgs e) {
      ViewOrClose(sender, XmlForm.Instance);
    }
    /// <summary>
    /// A missing file brings up a Yes/No prompt; on Yes the entry is removed by its number and the
    /// list is saved at once, so it stays gone after a restart.
    /// </summary>
    private void OnMruFile(int number, String filename) {
      if(File.Exists(filename))
        DoOpenModel(filename);
      else {
        DialogResult dr = MessageBox.Show("Het bestand:\n\n'" + filename + "'\n\nkan niet geopend worden\n\nDit bestand verwijderen uit de MRU lijst?", "ObveTro", MessageBoxButtons.YesNo);
        if(dr == DialogResult.Yes) {
          mruMenu.RemoveFile(number);
          mruMenu.SaveToRegistry();
        }
      }
    }
    /// <summary>
    /// Runs once, after the form is first displayed.
    /// </summary>
    private void Form1_Shown(object sender, EventArgs e) {
      ArchiveForm.Instance.Content = "moodle_backup.zip";
    }
    /// <summary>
    /// Toggles the flag and writes it at once. OpenSubKey with write access returns null if the key
    /// does not exist yet, and then only FormClosing stores the flag.
    /// </summary>
    private void menuSettingsClearRegOnExit_Click(object sender, EventArgs e) {
      menuClearRegistryOnExit.Checked = !menuClearRegistryOnExit.Checked;
      Microsoft.Win32.RegistryKey regSub = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Form1.mruRegKey, true);
      if(regSub != null) {
        regSub.SetValue("delSubkey", (menuClearRegistryOnExit.Checked ? 1 : 0));
        regSub.Close();
      }
    }
    /// <summary>
    /// Deletes the stored list; the false argument makes an absent subkey a no-op.
    /// </summary>
    private void clearMRUToolStripMenuItem_Click(object sender, EventArgs e) {
      Microsoft.Win32.RegistryKey reg = Microsoft.Win32.Registry.CurrentUser;
      reg.DeleteSubKey(Form1.mruRegKey + "\\MRU", false);
      // NOTE: No need to do anything with the UI at this juncture
    }
    private void logToolStripMenuItem_Click(object sender, EventArgs e) {
      ViewOrClose(sender, LogForm.Instance);
    }
    private void xsdToolStripMenuItem_Click(object sender, EventArgs e) {
      ViewOrClose(sender, XsdForm.Instance);
    }
    #endregion
    #region Public Methods
    /// <summary>
    /// Set the text of the Status Bar
    /// </summary>
    /// <param name="Text"> The actual text to insert </param>
    public void StatusBarText(string Text) {
      toolStripStatusLabel1.Text = Text;
    }
    /// <summary>
    /// An overloaded method that takes the same string and arguments as 
    /// String.Format does (see above).
    /// </summary>
    public void StatusBarText(string format, params object[] args) {

      // A format that refers to more arguments than args holds makes String.Format throw
      // FormatException.
      StatusBarText(String.Format(format, args));
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Empties the dock panel so that a layout can be loaded into it.
    /// </summary>
    private void CloseAllDocuments() {
      dockPanel1.Contents.RemoveAll();
    }
    /// <summary>
    /// If writing fails, Trace.Fail reports the exception and the text written up to that point is
    /// still returned.
    /// </summary>
    private String DebugDumpSchema(XmlSchema schema) {
      using(StringWriter sw = new StringWriter()) {
        try {
          schema.Write(sw);
        } catch(Exception ex) {
          Trace.Fail(ex.GetType().Name, ex.Message);
        }
        return sw.ToString();
      }
    }
    /// <summary>
    /// A node with a parent is detached and only that parent is refreshed; a node without one is
    /// the root, so its value is cleared and the view emptied.
    /// </summary>
    private void DoDeleteTreeNodes(SimpleTreeNode<XmlCacheItem> xtn) {
      if (xtn.Parent != null) {
        SimpleTreeNode<XmlCacheItem> parent = xtn.Parent;
        parent.Children.Remove(xtn);
        StructureForm.Structure.RefreshObject(parent);
      } else {
        Data.XmlModel.Root.Value = null;
        StructureForm.Structure.ClearObjects();
      }
    }
    /// <summary>
    /// Returns true only when the user confirmed a file, so the caller can skip the menu refresh on
    /// cancel.
    /// </summary>
    private Boolean DoOpenModel() {
      if(this.openModelDialog.ShowDialog() == DialogResult.OK) {
        DoOpenModel(this.openModelDialog.FileName);
        return true;
      } else
        return false;
    }
    /// <summary>
    /// For C:\m\a.xsd the instance becomes C:\m\Instance.xml, both instance dialogs start there,
    /// and the window title ends in a.xsd. The model is then added to the recent list, moved to
    /// first place and saved to the registry.
    /// </summary>
    private void DoOpenModel(String model) {
      this.instance = Path.Combine(Path.GetDirectoryName(model), "Instance.xml");
      this.openInstanceDialog.FileName = this.instance;
      this.saveInstanceDialog.FileName = this.instance;
      this.Text = "PimDotNet - " + Path.GetFileName(model);
      StructureForm.Instance.Model = model;
      XmlForm.Instance.Xml.Url = new Uri("file:///" + model);
      mruMenu.AddFile(model);
      mruMenu.SetFirstFile(mruMenu.FindFilenameNumber(model));
      mruMenu.SaveToRegistry();
      XsdForm.Collection = Data.XsdModel;
      DoUpdateMenus();
    }
    /// <summary>
    /// Writes the tree against the current model, then shows the written file in the Xml window.
    /// The exports read the instance saved last.
    /// </summary>
    private void DoSaveInstance(String instance) {
      // The write comes before the field update, so a write that throws keeps the previous
      // instance path.
      Data.XmlModel.ToXml(instance, StructureForm.Instance.Model);
      this.instance = instance;
      // Show puts the Xml window back in the panel in case it was closed.
      XmlForm.Instance.Show(dockPanel1);
      XmlForm.Instance.webBrowser1.Url = new Uri("file:///" + instance);
      DoUpdateMenus();
    }
    /// <summary>
    /// All four items depend on the model file existing on disk, so a model deleted since it was
    /// opened disables them at the next refresh.
    /// </summary>
    private void DoUpdateMenus() {
      saveInstanceToolStripMenuItem.Enabled = File.Exists(StructureForm.Instance.Model);
      loadInstanceToolStripMenuItem.Enabled = File.Exists(StructureForm.Instance.Model);
      moodleExportToolStripMenuItem.Enabled = File.Exists(StructureForm.Instance.Model);
      blackboardExportToolStripMenuItem.Enabled = File.Exists(StructureForm.Instance.Model);
    }
    /// <summary>
    /// Persist strings are compared with full type names; any string that matches no window returns
    /// null.
    /// </summary>
    private IDockContent GetContentFromPersistString(string persistString) {
      if (persistString == typeof(PropertiesForm).ToString())
        return PropertiesForm.Instance;
      else if (persistString == typeof(StructureForm).ToString())
        return StructureForm.Instance;
      else if (persistString == typeof(XmlForm).ToString())
        return XmlForm.Instance;
      else if (persistString == typeof(HelpForm).ToString())
        return HelpForm.Instance;
      else if (persistString == typeof(LogForm).ToString())
        return LogForm.Instance;
      else if (persistString == typeof(ArchiveForm).ToString())
        return ArchiveForm.Instance;
      else if (persistString == typeof(PrintPreviewForm).ToString())
        return PrintPreviewForm.Instance;
      else if (persistString == typeof(XsdForm).ToString())
        return XsdForm.Instance;
      else if (persistString == typeof(WysiwygForm).ToString())
        return WysiwygForm.Instance;
      else
        return null;
    }
    #endregion
    /// <summary>
    /// A checked menu item means the window is open, so it is hidden. Otherwise a window not yet in
    /// the panel is shown there; a window with no remembered state takes the active pane's state,
    /// any other regains its last visible state, and the window is then activated.
    /// </summary>
    private void ViewOrClose(object sender, DockContent content) {
      if (sender is ToolStripMenuItem && (sender as ToolStripMenuItem).Checked) {
        content.DockState = DockState.Hidden;
        return;
      }
      if (content.DockPanel == null)
        content.Show(dockPanel1);
      if (content.VisibleState == DockState.Unknown)
        content.DockState = dockPanel1.ActivePane.DockState;
      else {
        Debug.Assert(content.VisibleState != DockState.Hidden, "DockState is Hidden, Cannot Restore!");
        content.DockState = content.VisibleState;
      }
      content.Activate();
    }
    #region static Convience Methods
    /// <summary>
    /// Lets other classes write to the log window without a reference to this form.
    /// </summary>
    public static void AddLogMsg(String msg) {
      LogForm.Instance.AddLogMsg(msg);
    }
    #endregion

    #region Windows Form Designer generated code
    private System.ComponentModel.IContainer components = null;

    private StatusStrip statusStrip1;
    private ToolStripStatusLabel toolStripStatusLabel1;
    private OpenFileDialog openModelDialog;
    private MenuStrip menuStrip1;
    private ToolStripMenuItem menuFile;
    private ToolStripMenuItem openModelToolStripMenuItem;
    private ToolStripSeparator toolStripMenuItem2;
    private ToolStripMenuItem saveInstanceToolStripMenuItem;
    private ToolStripSeparator toolStripMenuItem3;
    private ToolStripMenuItem exitToolStripMenuItem;
    private ToolStripMenuItem runScriptsToolStripMenuItem;
    private ToolStripMenuItem moodleExportToolStripMenuItem;
    private ToolStripMenuItem blackboardExportToolStripMenuItem;
    private ToolStripMenuItem windowToolStripMenuItem;
    private ToolStripMenuItem loadInstanceToolStripMenuItem;
    private OpenFileDialog openInstanceDialog;
    private SaveFileDialog saveInstanceDialog;
    public DockPanel dockPanel1;
    private ToolStripMenuItem saveLayoutToolStripMenuItem;
    private ToolStripMenuItem restoreLayoutToolStripMenuItem;
    private ToolStripMenuItem viewToolStripMenuItem;
    private ToolStripMenuItem structureToolStripMenuItem;
    private ToolStripMenuItem propertiesToolStripMenuItem;
    private ToolStripMenuItem xmlToolStripMenuItem;
    private ToolStripMenuItem helpToolStripMenuItem;
    private ToolStripMenuItem archiveToolStripMenuItem;
    private ToolStripMenuItem wysiwygToolStripMenuItem;
    private ToolStripMenuItem tESTToolStripMenuItem1;
    private ToolStripMenuItem mOODLEToolStripMenuItem;
    private ToolStripMenuItem bLACKBOARDToolStripMenuItem;
    private ToolStripMenuItem testExportToolStripMenuItem;
    private ToolStripProgressBar toolStripProgressBar1;
    /// <summary>
    /// Enabled in Form1_Load; each tick runs timer1_Tick.
    /// </summary>
    private System.Windows.Forms.Timer timer1;
    private ToolStripMenuItem printPreviewToolStripMenuItem;
    private ToolStripMenuItem toolsToolStripMenuItem;
    private ToolStripMenuItem menuClearRegistryOnExit;
    private ToolStripSeparator toolStripMenuItem1;
    private ToolStripMenuItem menuRecentFile;
    private ToolStripMenuItem clearMRUToolStripMenuItem;
    private ToolStripMenuItem logToolStripMenuItem;
    private ToolStripMenuItem xsdToolStripMenuItem;

    /// <summary>
    /// Disposing components also disposes timer1, which was created inside that container.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the menus, including the hidden TEST menu and Test Export item, the status strip with
    /// its progress bar, the dialogs and the dock panel theme, and wires the event handlers. Save,
    /// load and both script export items start disabled until DoUpdateMenus runs.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      DockPanelSkin dockPanelSkin1 = new DockPanelSkin();
      AutoHideStripSkin autoHideStripSkin1 = new AutoHideStripSkin();
      DockPanelGradient dockPanelGradient1 = new DockPanelGradient();
      TabGradient tabGradient1 = new TabGradient();
      DockPaneStripSkin dockPaneStripSkin1 = new DockPaneStripSkin();
      DockPaneStripGradient dockPaneStripGradient1 = new DockPaneStripGradient();
      TabGradient tabGradient2 = new TabGradient();
      DockPanelGradient dockPanelGradient2 = new DockPanelGradient();
      TabGradient tabGradient3 = new TabGradient();
      DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient1 = new DockPaneStripToolWindowGradient();
      TabGradient tabGradient4 = new TabGradient();
      TabGradient tabGradient5 = new TabGradient();
      DockPanelGradient dockPanelGradient3 = new DockPanelGradient();
      TabGradient tabGradient6 = new TabGradient();
      TabGradient tabGradient7 = new TabGradient();
      this.statusStrip1 = new StatusStrip();
      this.toolStripProgressBar1 = new ToolStripProgressBar();
      this.toolStripStatusLabel1 = new ToolStripStatusLabel();
      this.openModelDialog = new OpenFileDialog();
      this.menuStrip1 = new MenuStrip();
      this.menuFile = new ToolStripMenuItem();
      this.openModelToolStripMenuItem = new ToolStripMenuItem();
      this.toolStripMenuItem2 = new ToolStripSeparator();
      this.saveInstanceToolStripMenuItem = new ToolStripMenuItem();
      this.loadInstanceToolStripMenuItem = new ToolStripMenuItem();
      this.runScriptsToolStripMenuItem = new ToolStripMenuItem();
      this.moodleExportToolStripMenuItem = new ToolStripMenuItem();
      this.blackboardExportToolStripMenuItem = new ToolStripMenuItem();
      this.testExportToolStripMenuItem = new ToolStripMenuItem();
      this.toolStripMenuItem3 = new ToolStripSeparator();
      this.exitToolStripMenuItem = new ToolStripMenuItem();
      this.toolStripMenuItem1 = new ToolStripSeparator();
      this.menuRecentFile = new ToolStripMenuItem();
      this.viewToolStripMenuItem = new ToolStripMenuItem();
      this.structureToolStripMenuItem = new ToolStripMenuItem();
      this.propertiesToolStripMenuItem = new ToolStripMenuItem();
      this.wysiwygToolStripMenuItem = new ToolStripMenuItem();
      this.xmlToolStripMenuItem = new ToolStripMenuItem();
      this.archiveToolStripMenuItem = new ToolStripMenuItem();
      this.helpToolStripMenuItem = new ToolStripMenuItem();
      this.printPreviewToolStripMenuItem = new ToolStripMenuItem();
      this.logToolStripMenuItem = new ToolStripMenuItem();
      this.xsdToolStripMenuItem = new ToolStripMenuItem();
      this.windowToolStripMenuItem = new ToolStripMenuItem();
      this.saveLayoutToolStripMenuItem = new ToolStripMenuItem();
      this.restoreLayoutToolStripMenuItem = new ToolStripMenuItem();
      this.tESTToolStripMenuItem1 = new ToolStripMenuItem();
      this.mOODLEToolStripMenuItem = new ToolStripMenuItem();
      this.bLACKBOARDToolStripMenuItem = new ToolStripMenuItem();
      this.toolsToolStripMenuItem = new ToolStripMenuItem();
      this.menuClearRegistryOnExit = new ToolStripMenuItem();
      this.clearMRUToolStripMenuItem = new ToolStripMenuItem();
      this.openInstanceDialog = new OpenFileDialog();
      this.saveInstanceDialog = new SaveFileDialog();
      this.timer1 = new System.Windows.Forms.Timer(this.components);
      this.dockPanel1 = new DockPanel();
      this.statusStrip1.SuspendLayout();
      this.menuStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // statusStrip1
      // 
      this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.toolStripProgressBar1,
            this.toolStripStatusLabel1});
      this.statusStrip1.Location = new Point(0, 526);
      this.statusStrip1.Name = "statusStrip1";
      this.statusStrip1.Size = new Size(1028, 22);
      this.statusStrip1.TabIndex = 3;
      this.statusStrip1.Text = "statusStrip1";
      // 
      // toolStripProgressBar1
      // 
      this.toolStripProgressBar1.Name = "toolStripProgressBar1";
      this.toolStripProgressBar1.Size = new Size(100, 16);
      this.toolStripProgressBar1.Step = 1;
      this.toolStripProgressBar1.Style = ProgressBarStyle.Continuous;
      // 
      // toolStripStatusLabel1
      // 
      this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
      this.toolStripStatusLabel1.Size = new Size(0, 17);
      // 
      // openModelDialog
      // 
      this.openModelDialog.DefaultExt = "*.xsd";
      this.openModelDialog.FileName = "*.xsd";
      this.openModelDialog.Filter = "XSD Schemas (*.xsd)|*.xsd|All files (*.*)|*.*";
      this.openModelDialog.Title = "Select a XSD Schema";
      // 
      // menuStrip1
      // 
      this.menuStrip1.Items.AddRange(new ToolStripItem[] {
            this.menuFile,
            this.viewToolStripMenuItem,
            this.windowToolStripMenuItem,
            this.tESTToolStripMenuItem1,
            this.toolsToolStripMenuItem});
      this.menuStrip1.Location = new Point(0, 0);
      this.menuStrip1.Name = "menuStrip1";
      this.menuStrip1.Size = new Size(1028, 24);
      this.menuStrip1.TabIndex = 5;
      this.menuStrip1.Text = "menuStrip1";
      // 
      // menuFile
      // 
      this.menuFile.DropDownItems.AddRange(new ToolStripItem[] {
            this.openModelToolStripMenuItem,
            this.toolStripMenuItem2,
            this.saveInstanceToolStripMenuItem,
            this.loadInstanceToolStripMenuItem,
            this.runScriptsToolStripMenuItem,
            this.toolStripMenuItem3,
            this.exitToolStripMenuItem,
            this.toolStripMenuItem1,
            this.menuRecentFile});
      this.menuFile.Name = "menuFile";
      this.menuFile.Size = new Size(35, 20);
      this.menuFile.Text = "File";
      // 
      // openModelToolStripMenuItem
      // 
      this.openModelToolStripMenuItem.Name = "openModelToolStripMenuItem";
      this.openModelToolStripMenuItem.Size = new Size(154, 22);
      this.openModelToolStripMenuItem.Text = "Open Model";
      this.openModelToolStripMenuItem.Click += new EventHandler(this.openModelToolStripMenuItem_Click);
      // 
      // toolStripMenuItem2
      // 
      this.toolStripMenuItem2.Name = "toolStripMenuItem2";
      this.toolStripMenuItem2.Size = new Size(151, 6);
      // 
      // saveInstanceToolStripMenuItem
      // 
      this.saveInstanceToolStripMenuItem.Enabled = false;
      this.saveInstanceToolStripMenuItem.Name = "saveInstanceToolStripMenuItem";
      this.saveInstanceToolStripMenuItem.Size = new Size(154, 22);
      this.saveInstanceToolStripMenuItem.Text = "Save Instance";
      this.saveInstanceToolStripMenuItem.Click += new EventHandler(this.saveInstanceToolStripMenuItem_Click);
      // 
      // loadInstanceToolStripMenuItem
      // 
      this.loadInstanceToolStripMenuItem.Enabled = false;
      this.loadInstanceToolStripMenuItem.Name = "loadInstanceToolStripMenuItem";
      this.loadInstanceToolStripMenuItem.Size = new Size(154, 22);
      this.loadInstanceToolStripMenuItem.Text = "Load Instance";
      this.loadInstanceToolStripMenuItem.Click += new EventHandler(this.loadInstanceToolStripMenuItem_Click);
      // 
      // runScriptsToolStripMenuItem
      // 
      this.runScriptsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.moodleExportToolStripMenuItem,
            this.blackboardExportToolStripMenuItem,
            this.testExportToolStripMenuItem});
      this.runScriptsToolStripMenuItem.Name = "runScriptsToolStripMenuItem";
      this.runScriptsToolStripMenuItem.Size = new Size(154, 22);
      this.runScriptsToolStripMenuItem.Text = "Run Scripts";
      // 
      // moodleExportToolStripMenuItem
      // 
      this.moodleExportToolStripMenuItem.Enabled = false;
      this.moodleExportToolStripMenuItem.Name = "moodleExportToolStripMenuItem";
      this.moodleExportToolStripMenuItem.Size = new Size(172, 22);
      this.moodleExportToolStripMenuItem.Text = "Moodle Export";
      this.moodleExportToolStripMenuItem.Click += new EventHandler(this.moodleExportToolStripMenuItem_Click);
      // 
      // blackboardExportToolStripMenuItem
      // 
      this.blackboardExportToolStripMenuItem.Enabled = false;
      this.blackboardExportToolStripMenuItem.Name = "blackboardExportToolStripMenuItem";
      this.blackboardExportToolStripMenuItem.Size = new Size(172, 22);
      this.blackboardExportToolStripMenuItem.Text = "Blackboard Export";
      this.blackboardExportToolStripMenuItem.Click += new EventHandler(this.blackboardExportToolStripMenuItem_Click);
      // 
      // testExportToolStripMenuItem
      // 
      this.testExportToolStripMenuItem.Name = "testExportToolStripMenuItem";
      this.testExportToolStripMenuItem.Size = new Size(172, 22);
      this.testExportToolStripMenuItem.Text = "Test Export";
      this.testExportToolStripMenuItem.Visible = false;
      this.testExportToolStripMenuItem.Click += new EventHandler(this.testExportToolStripMenuItem_Click);
      // 
      // toolStripMenuItem3
      // 
      this.toolStripMenuItem3.Name = "toolStripMenuItem3";
      this.toolStripMenuItem3.Size = new Size(151, 6);
      // 
      // exitToolStripMenuItem
      // 
      this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
      this.exitToolStripMenuItem.Size = new Size(154, 22);
      this.exitToolStripMenuItem.Text = "Exit";
      this.exitToolStripMenuItem.Click += new EventHandler(this.exitToolStripMenuItem_Click);
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      this.toolStripMenuItem1.Size = new Size(151, 6);
      // 
      // menuRecentFile
      // 
      this.menuRecentFile.Name = "menuRecentFile";
      this.menuRecentFile.Size = new Size(154, 22);
      this.menuRecentFile.Text = "MRU";
      // 
      // viewToolStripMenuItem
      // 
      this.viewToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.structureToolStripMenuItem,
            this.propertiesToolStripMenuItem,
            this.wysiwygToolStripMenuItem,
            this.xmlToolStripMenuItem,
            this.archiveToolStripMenuItem,
            this.helpToolStripMenuItem,
            this.printPreviewToolStripMenuItem,
            this.logToolStripMenuItem,
            this.xsdToolStripMenuItem});
      this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
      this.viewToolStripMenuItem.Size = new Size(41, 20);
      this.viewToolStripMenuItem.Text = "View";
      this.viewToolStripMenuItem.DropDownOpening += new EventHandler(this.viewToolStripMenuItem_DropDownOpening);
      // 
      // structureToolStripMenuItem
      // 
      this.structureToolStripMenuItem.Name = "structureToolStripMenuItem";
      this.structureToolStripMenuItem.Size = new Size(152, 22);
      this.structureToolStripMenuItem.Text = "Structure";
      this.structureToolStripMenuItem.Click += new EventHandler(this.structureToolStripMenuItem_Click);
      // 
      // propertiesToolStripMenuItem
      // 
      this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
      this.propertiesToolStripMenuItem.Size = new Size(152, 22);
      this.propertiesToolStripMenuItem.Text = "Properties";
      this.propertiesToolStripMenuItem.Click += new EventHandler(this.propertiesToolStripMenuItem_Click);
      // 
      // wysiwygToolStripMenuItem
      // 
      this.wysiwygToolStripMenuItem.Name = "wysiwygToolStripMenuItem";
      this.wysiwygToolStripMenuItem.Size = new Size(152, 22);
      this.wysiwygToolStripMenuItem.Text = "Content";
      this.wysiwygToolStripMenuItem.Click += new EventHandler(this.contentToolStripMenuItem_Click);
      // 
      // xmlToolStripMenuItem
      // 
      this.xmlToolStripMenuItem.Name = "xmlToolStripMenuItem";
      this.xmlToolStripMenuItem.Size = new Size(152, 22);
      this.xmlToolStripMenuItem.Text = "Xml";
      this.xmlToolStripMenuItem.Click += new EventHandler(this.xmlToolStripMenuItem_Click);
      // 
      // archiveToolStripMenuItem
      // 
      this.archiveToolStripMenuItem.Name = "archiveToolStripMenuItem";
      this.archiveToolStripMenuItem.Size = new Size(152, 22);
      this.archiveToolStripMenuItem.Text = "Archive";
      this.archiveToolStripMenuItem.Click += new EventHandler(this.archiveToolStripMenuItem_Click);
      // 
      // helpToolStripMenuItem
      // 
      this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
      this.helpToolStripMenuItem.Size = new Size(152, 22);
      this.helpToolStripMenuItem.Text = "Help";
      this.helpToolStripMenuItem.Click += new EventHandler(this.helpToolStripMenuItem_Click);
      // 
      // printPreviewToolStripMenuItem
      // 
      this.printPreviewToolStripMenuItem.Name = "printPreviewToolStripMenuItem";
      this.printPreviewToolStripMenuItem.Size = new Size(152, 22);
      this.printPreviewToolStripMenuItem.Text = "Preview";
      this.printPreviewToolStripMenuItem.Click += new EventHandler(this.previewToolStripMenuItem_Click);
      // 
      // logToolStripMenuItem
      // 
      this.logToolStripMenuItem.Name = "logToolStripMenuItem";
      this.logToolStripMenuItem.Size = new Size(152, 22);
      this.logToolStripMenuItem.Text = "Log";
      this.logToolStripMenuItem.Click += new EventHandler(this.logToolStripMenuItem_Click);
      // 
      // xsdToolStripMenuItem
      // 
      this.xsdToolStripMenuItem.Name = "xsdToolStripMenuItem";
      this.xsdToolStripMenuItem.Size = new Size(152, 22);
      this.xsdToolStripMenuItem.Text = "Xsd";
      this.xsdToolStripMenuItem.Click += new EventHandler(this.xsdToolStripMenuItem_Click);
      // 
      // windowToolStripMenuItem
      // 
      this.windowToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.saveLayoutToolStripMenuItem,
            this.restoreLayoutToolStripMenuItem});
      this.windowToolStripMenuItem.Name = "windowToolStripMenuItem";
      this.windowToolStripMenuItem.Size = new Size(57, 20);
      this.windowToolStripMenuItem.Text = "Window";
      // 
      // saveLayoutToolStripMenuItem
      // 
      this.saveLayoutToolStripMenuItem.Name = "saveLayoutToolStripMenuItem";
      this.saveLayoutToolStripMenuItem.Size = new Size(159, 22);
      this.saveLayoutToolStripMenuItem.Text = "Save Layout";
      this.saveLayoutToolStripMenuItem.Click += new EventHandler(this.saveLayoutToolStripMenuItem_Click);
      // 
      // restoreLayoutToolStripMenuItem
      // 
      this.restoreLayoutToolStripMenuItem.Name = "restoreLayoutToolStripMenuItem";
      this.restoreLayoutToolStripMenuItem.Size = new Size(159, 22);
      this.restoreLayoutToolStripMenuItem.Text = "Restore Layout";
      this.restoreLayoutToolStripMenuItem.Click += new EventHandler(this.restoreLayoutToolStripMenuItem_Click);
      // 
      // tESTToolStripMenuItem1
      // 
      this.tESTToolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[] {
            this.mOODLEToolStripMenuItem,
            this.bLACKBOARDToolStripMenuItem});
      this.tESTToolStripMenuItem1.Name = "tESTToolStripMenuItem1";
      this.tESTToolStripMenuItem1.Size = new Size(43, 20);
      this.tESTToolStripMenuItem1.Text = "TEST";
      this.tESTToolStripMenuItem1.Visible = false;
      // 
      // mOODLEToolStripMenuItem
      // 
      this.mOODLEToolStripMenuItem.Name = "mOODLEToolStripMenuItem";
      this.mOODLEToolStripMenuItem.Size = new Size(152, 22);
      this.mOODLEToolStripMenuItem.Text = "MOODLE";
      this.mOODLEToolStripMenuItem.Click += new EventHandler(this.Moodle_MenuItem_Click);
      // 
      // bLACKBOARDToolStripMenuItem
      // 
      this.bLACKBOARDToolStripMenuItem.Name = "bLACKBOARDToolStripMenuItem";
      this.bLACKBOARDToolStripMenuItem.Size = new Size(152, 22);
      this.bLACKBOARDToolStripMenuItem.Text = "BLACKBOARD";
      this.bLACKBOARDToolStripMenuItem.Click += new EventHandler(this.BlackBoard_MenuItem_Click);
      // 
      // toolsToolStripMenuItem
      // 
      this.toolsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.menuClearRegistryOnExit,
            this.clearMRUToolStripMenuItem});
      this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
      this.toolsToolStripMenuItem.Size = new Size(44, 20);
      this.toolsToolStripMenuItem.Text = "Tools";
      // 
      // menuClearRegistryOnExit
      // 
      this.menuClearRegistryOnExit.Name = "menuClearRegistryOnExit";
      this.menuClearRegistryOnExit.Size = new Size(171, 22);
      this.menuClearRegistryOnExit.Text = "Clear MRU on Exit";
      this.menuClearRegistryOnExit.Click += new EventHandler(this.menuSettingsClearRegOnExit_Click);
      // 
      // clearMRUToolStripMenuItem
      // 
      this.clearMRUToolStripMenuItem.Name = "clearMRUToolStripMenuItem";
      this.clearMRUToolStripMenuItem.Size = new Size(171, 22);
      this.clearMRUToolStripMenuItem.Text = "Clear MRU";
      this.clearMRUToolStripMenuItem.Click += new EventHandler(this.clearMRUToolStripMenuItem_Click);
      // 
      // openInstanceDialog
      // 
      this.openInstanceDialog.DefaultExt = "*.xml";
      this.openInstanceDialog.FileName = "*.xml";
      this.openInstanceDialog.Filter = "XML Files (*.xml)|*.xml|All files (*.*)|*.*";
      this.openInstanceDialog.Title = "Select a XML File";
      // 
      // saveInstanceDialog
      // 
      this.saveInstanceDialog.DefaultExt = "*.xml";
      this.saveInstanceDialog.FileName = "*.xml";
      this.saveInstanceDialog.Filter = "XML Files (*.xml)|*.xml|All files (*.*)|*.*";
      this.saveInstanceDialog.Title = "Select a XML File";
      // 
      // timer1
      // 
      this.timer1.Tick += new EventHandler(this.timer1_Tick);
      // 
      // dockPanel1
      // 
      this.dockPanel1.ActiveAutoHideContent = null;
      this.dockPanel1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
      this.dockPanel1.DockBackColor = SystemColors.Control;
      this.dockPanel1.Location = new Point(0, 24);
      this.dockPanel1.Name = "dockPanel1";
      this.dockPanel1.Size = new Size(1028, 499);
      dockPanelGradient1.EndColor = SystemColors.ControlLight;
      dockPanelGradient1.StartColor = SystemColors.ControlLight;
      autoHideStripSkin1.DockStripGradient = dockPanelGradient1;
      tabGradient1.EndColor = SystemColors.Control;
      tabGradient1.StartColor = SystemColors.Control;
      tabGradient1.TextColor = SystemColors.ControlDarkDark;
      autoHideStripSkin1.TabGradient = tabGradient1;
      dockPanelSkin1.AutoHideStripSkin = autoHideStripSkin1;
      tabGradient2.EndColor = SystemColors.ControlLightLight;
      tabGradient2.StartColor = SystemColors.ControlLightLight;
      tabGradient2.TextColor = SystemColors.ControlText;
      dockPaneStripGradient1.ActiveTabGradient = tabGradient2;
      dockPanelGradient2.EndColor = SystemColors.Control;
      dockPanelGradient2.StartColor = SystemColors.Control;
      dockPaneStripGradient1.DockStripGradient = dockPanelGradient2;
      tabGradient3.EndColor = SystemColors.ControlLight;
      tabGradient3.StartColor = SystemColors.ControlLight;
      tabGradient3.TextColor = SystemColors.ControlText;
      dockPaneStripGradient1.InactiveTabGradient = tabGradient3;
      dockPaneStripSkin1.DocumentGradient = dockPaneStripGradient1;
      tabGradient4.EndColor = SystemColors.ActiveCaption;
      tabGradient4.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
      tabGradient4.StartColor = SystemColors.GradientActiveCaption;
      tabGradient4.TextColor = SystemColors.ActiveCaptionText;
      dockPaneStripToolWindowGradient1.ActiveCaptionGradient = tabGradient4;
      tabGradient5.EndColor = SystemColors.Control;
      tabGradient5.StartColor = SystemColors.Control;
      tabGradient5.TextColor = SystemColors.ControlText;
      dockPaneStripToolWindowGradient1.ActiveTabGradient = tabGradient5;
      dockPanelGradient3.EndColor = SystemColors.ControlLight;
      dockPanelGradient3.StartColor = SystemColors.ControlLight;
      dockPaneStripToolWindowGradient1.DockStripGradient = dockPanelGradient3;
      tabGradient6.EndColor = SystemColors.GradientInactiveCaption;
      tabGradient6.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
      tabGradient6.StartColor = SystemColors.GradientInactiveCaption;
      tabGradient6.TextColor = SystemColors.ControlText;
      dockPaneStripToolWindowGradient1.InactiveCaptionGradient = tabGradient6;
      tabGradient7.EndColor = Color.Transparent;
      tabGradient7.StartColor = Color.Transparent;
      tabGradient7.TextColor = SystemColors.ControlDarkDark;
      dockPaneStripToolWindowGradient1.InactiveTabGradient = tabGradient7;
      dockPaneStripSkin1.ToolWindowGradient = dockPaneStripToolWindowGradient1;
      dockPanelSkin1.DockPaneStripSkin = dockPaneStripSkin1;
      this.dockPanel1.Theme = new PlainTheme(dockPanelSkin1);
      this.dockPanel1.TabIndex = 7;
      // 
      // Form1
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(1028, 548);
      this.Controls.Add(this.statusStrip1);
      this.Controls.Add(this.dockPanel1);
      this.Controls.Add(this.menuStrip1);
      this.IsMdiContainer = true;
      this.MainMenuStrip = this.menuStrip1;
      this.Name = "Form1";
      this.Text = "ObveTro.NET";
      this.Load += new EventHandler(this.Form1_Load);
      this.Shown += new EventHandler(this.Form1_Shown);
      this.FormClosed += new FormClosedEventHandler(this.Form1_FormClosed);
      this.FormClosing += new FormClosingEventHandler(this.Form1_FormClosing);
      this.statusStrip1.ResumeLayout(false);
      this.statusStrip1.PerformLayout();
      this.menuStrip1.ResumeLayout(false);
      this.menuStrip1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
