/*
 * Tests the Moodle and Blackboard course exports, and checks which instance file the main form
 * passes to them. SaveInstance resets the model to App.Schema and fills in a course with two
 * tasks. The first task holds a text with markup and a text resource. It saves the instance in
 * App.Folder, where every test here reads and writes its files. The Moodle test runs the export in
 * this process and opens the moodle.xml in the returned zip. The Blackboard test compiles a
 * separate runner that carries the program's script resources and starts it under mono. It then
 * reads the manifest, the .dat files and bb_export.zip from App.Folder.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Ionic.Zip;
using Microsoft.CSharp;
using ObveTro.NET;
using ObveTro.NET.Classes;
using Xunit;

namespace ObveTro.Tests
{
    public class ExportTests
    {
        /// <summary>
        /// Builds the instance a course designer would: a titled course with two tasks, the first
        /// holding a text, and saves it in the program's folder.
        /// </summary>
        private static string SaveInstance()
        {
            // Resetting the model leaves only the mandatory elements, so the nodes looked up below
            // are the single ZENREVEX, Tasks and Task.
            App.Run(() => StructureForm.Instance.Model = App.Schema);
            App.Node("ZENREVEX").Value.attributes["titel"].value = "Cursus Ontwerpen";
            SimpleTreeNode<XmlCacheItem> task = App.Node("ZENREVEX/Tasks/Task");
            task.Value.attributes["titel"].value = "Taak een";
            SimpleTreeNode<XmlCacheItem> text = App.Add(task, "ZENREVEX/Tasks/Task/Text");
            text.Value.attributes["titel"].value = "Inleiding";
            // Markup and an ampersand are used so the Blackboard test can check that this text
            // comes back unchanged from its .dat file.
            text.Value.attributes["tekst"].value = "<b>Welkom</b> & succes";
            SimpleTreeNode<XmlCacheItem> resource = App.Add(task, "ZENREVEX/Tasks/Task/TextResource");
            resource.Value.attributes["titel"].value = "Leeswijzer";
            resource.Value.attributes["tekst"].value = "Lees hoofdstuk 1";
            // The second task is added last under Tasks, so it gives section 2 in Moodle and the
            // last manifest title in Blackboard.
            App.Add(App.Node("ZENREVEX/Tasks"), "ZENREVEX/Tasks/Task").Value.attributes["titel"].value = "Taak twee";
            string instance = Path.Combine(App.Folder, "instance.xml");
            // The instance is written against the schema path; ModelTests shows that the saved
            // file names 4cid_v11.xsd.
            Data.XmlModel.ToXml(instance, App.Schema);
            // An instance written by hand may hold comments, which the exports pass over.
            File.WriteAllText(instance, File.ReadAllText(instance).Replace("<Tasks>", "<Tasks><!-- week 1 -->"));
            return instance;
        }

        [Fact]
        public void The_exports_are_handed_the_instance_saved_last()
        {
            // The schema is copied to a subfolder and opened from there, so the form has a model
            // open before the save.
            string folder = Directory.CreateDirectory(Path.Combine(App.Folder, "modellen")).FullName;
            string model = Path.Combine(folder, "Model.xsd");
            File.Copy(App.Schema, model, true);
            App.OpenModel(model);
            string instance = Path.Combine(App.Folder, "instance.xml");
            // DoSaveInstance is private and is reached by reflection. It runs through App.Run like
            // the other form calls.
            App.Run(() => typeof(Form1).GetMethod("DoSaveInstance", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(App.MainForm, new object[] { instance }));
            Assert.True(File.Exists(instance));
            // The form's private instance property now holds the saved path, which is the file the
            // exports are given.
            Assert.Equal(instance, typeof(Form1).GetProperty("instance", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(App.MainForm));
        }

        [Fact]
        public void The_moodle_script_gives_a_backup_with_the_course_title_and_a_section_per_task()
        {
            string instance = SaveInstance();
            // Started in another folder, the export packs the moodle.xml it has just written.
            File.Delete(Path.Combine(App.Folder, "moodle.xml"));
            // With the current directory moved to "elders", a moodle.xml written relative to it
            // would not appear in App.Folder. The assertion below would then fail.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(App.Folder, "elders")).FullName;
            try
            {
                App.Run(() => MoodleExport.Execute(instance));
            }
            finally
            {
                // The directory is restored in finally, so later tests don't run from "elders"
                // even if the export throws.
                Environment.CurrentDirectory = App.Folder;
            }
            Assert.True(File.Exists(Path.Combine(App.Folder, "moodle.xml")));

            // The archive path is set inside the App.Run action and read afterwards on this
            // thread.
            string archive = null;
            App.Run(() =>
            {
                using (ScriptHelper script = new ScriptHelper())
                {
                    script.Filename = @"Scripts\MoodleExport.cs";
                    script.DebugBuild = true;
                    script.Additional = new string[] { "Ionic.Zip" };
                    // With true as the second argument, Execute's result is cast to string and
                    // used as the path of the zip.
                    archive = (string)script.Execute(new object[] { instance }, true);
                }
            });
            XmlDocument moodle = new XmlDocument();
            using (ZipFile zip = ZipFile.Read(archive))
            using (Stream stream = zip["moodle.xml"].OpenReader())
                moodle.Load(stream);
            Assert.Equal("Cursus Ontwerpen", moodle.SelectSingleNode("/MOODLE_BACKUP/COURSE/HEADER/FULLNAME").InnerText);
            // The section numbers are 0, 1 and 2: the two tasks of SaveInstance follow section 0.
            Assert.Equal(new[] { "0", "1", "2" }, moodle.SelectNodes("//SECTION/NUMBER").Cast<XmlNode>().Select(n => n.InnerText));
            // The summary of a task's section is its title wrapped in an H2.
            Assert.Equal("<H2>Taak twee</H2>", moodle.SelectSingleNode("//SECTION[NUMBER='2']/SUMMARY").InnerText);
            Assert.Contains("Welkom", moodle.SelectSingleNode("//MOD[NAME='Inleiding']/CONTENT").InnerText);
            // The text resource's MOD is looked up by the name TextResource, not by its titel
            // Leeswijzer.
            Assert.Equal("Lees hoofdstuk 1", moodle.SelectSingleNode("//MOD[NAME='TextResource']/ALLTEXT").InnerText);
        }

        /// <summary>
        /// The Blackboard script reads its templates from the running program's executable, so it
        /// runs in a process of its own: a small program in the program's folder that carries the
        /// program's resources and runs the script through ScriptHelper as Run Scripts does.
        /// </summary>
        [Fact]
        public void The_blackboard_script_gives_a_manifest_and_a_well_formed_dat_file_per_item()
        {
            string instance = SaveInstance();
            // Old .dat files from earlier runs are deleted, so the count compared with the titles
            // covers only this run.
            foreach (string old in Directory.GetFiles(App.Folder, "res*.dat"))
                File.Delete(old);
            string resources = Directory.CreateDirectory(Path.Combine(App.Folder, "resources")).FullName;
            // The runner references System.dll and ObveTro.exe in App.Folder and is written there
            // as bbrunner.exe.
            CompilerParameters parameters = new CompilerParameters(new[] { "System.dll", Path.Combine(App.Folder, "ObveTro.exe") }, Path.Combine(App.Folder, "bbrunner.exe"));
            parameters.GenerateExecutable = true;
            Assembly program = typeof(Form1).Assembly;
            // Each resource is written to a file named after it and embedded from there, so the
            // runner carries it under the same manifest name.
            foreach (string name in program.GetManifestResourceNames().Where(n => n.StartsWith("ObveTro.Scripts.")))
            {
                using (Stream source = program.GetManifestResourceStream(name))
                using (Stream target = File.Create(Path.Combine(resources, name)))
                    source.CopyTo(target);
                parameters.EmbeddedResources.Add(Path.Combine(resources, name));
            }
            // Exactly seven resources start with "ObveTro.Scripts.".
            Assert.Equal(7, parameters.EmbeddedResources.Count);
            // The runner makes the same ScriptHelper call as the Moodle test. It passes args[0] as
            // the instance and prints the script's result.
            string runner = @"class Runner { static void Main(string[] args) {
                using (ObveTro.NET.Classes.ScriptHelper script = new ObveTro.NET.Classes.ScriptHelper()) {
                    script.Filename = @""Scripts\BlackboardExport.cs""; script.DebugBuild = true; script.Additional = new string[] { ""Ionic.Zip"" };
                    System.Console.WriteLine(script.Execute(new object[] { args[0] })); } } }";
            using (CSharpCodeProvider provider = new CSharpCodeProvider())
                Assert.Empty(provider.CompileAssemblyFromSource(parameters, runner).Errors);

            // The instance path is quoted, so a folder with spaces still reaches the runner as one
            // argument.
            ProcessStartInfo start = new ProcessStartInfo("mono", "bbrunner.exe \"" + instance + "\"");
            start.WorkingDirectory = App.Folder;
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                // Standard output is read to its end before WaitForExit, so a full output pipe
                // cannot block the child while the test waits.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // The runner's output is the failure message, so a failing script shows what it
                // printed.
                Assert.True(process.ExitCode == 0, output);
            }

            XmlDocument manifest = new XmlDocument();
            manifest.Load(Path.Combine(App.Folder, "imsmanifest.xml"));
            string[] titles = manifest.SelectNodes("//item/title").Cast<XmlNode>().Select(t => t.InnerText.Trim()).ToArray();
            // The titles are the announcements label, then the course, then each task followed by
            // its items, in instance order.
            Assert.Equal(new[] { "COURSE_DEFAULT.Announcements.APPLICATION.label", "Cursus Ontwerpen", "Taak een", "Inleiding", "Leeswijzer", "Taak twee" }, titles);
            // The files are sorted by name so that index i lines up with titles[i].
            string[] dats = Directory.GetFiles(App.Folder, "res*.dat").OrderBy(f => f).ToArray();
            Assert.Equal(titles.Length, dats.Length);
            // The loop starts at 1, so the announcements file is not compared. For example,
            // dats[2] must carry the TITLE or LABEL "Taak een".
            for (int i = 1; i < dats.Length; i++)
            {
                XmlDocument dat = new XmlDocument();
                dat.Load(dats[i]);
                Assert.Equal(titles[i], dat.SelectSingleNode("//TITLE|//LABEL").InnerText);
            }
            XmlDocument body = new XmlDocument();
            body.Load(dats[3]);
            // Loading the .dat gives back the raw text, so the markup and the ampersand were
            // escaped when written and unescaped on load.
            Assert.Equal("<b>Welkom</b> & succes", body.SelectSingleNode("//TEXT").InnerText);
            body.Load(dats[4]);
            Assert.Equal("Lees hoofdstuk 1", body.SelectSingleNode("//TEXT").InnerText);
            using (ZipFile zip = ZipFile.Read(Path.Combine(App.Folder, "bb_export.zip")))
                Assert.Equal(dats.Length + 3, zip.Count);
        }
    }
}
