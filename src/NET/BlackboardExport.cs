/*
 * Converts an XML model file into a Blackboard content package: a zip holding .bb-package-info,
 * .bb-package-sig, an imsmanifest.xml and one res#####.dat file per generated item. Execute loads
 * text templates, writes the course header entry, then Recurse walks the model's elements and
 * invokes a public static ExportedAs_ handler by reflection for each one, chosen by the element's
 * ExportedAs attribute or its element name. Each handler appends an item to the manifest's
 * organization tree and a matching resource, fills a template with string.Format and writes a .dat
 * file; the node it returns becomes the parent for that element's children. All state is static:
 * idcounter numbers items and resources, bbidentifier numbers the _N ids inside the .dat files,
 * and bbids maps each resource id to its _N so children can name their parent, which is why
 * ResetVariables runs before anything is built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Globalization;

using Ionic.Zip;

namespace ObveTro.NET
{
	/// <summary>
	/// Holds only static members; an export is started through Execute.
	/// </summary>
	class BlackboardExport
	{
		/// <summary>
		/// Reads a manifest resource from the executable as text after stripping ".vshost" from its
		/// path, so a path ending App.vshost.exe becomes App.exe before the assembly is loaded.
		/// Returns null when the name is not in the manifest; Execute stores that null in a
		/// template field, and a null template makes the later string.Format call throw
		/// ArgumentNullException.
		/// </summary>
		private static string LoadResource(string Resource) {
			string Assembly = System.Windows.Forms.Application.ExecutablePath.Replace(".vshost", "");
			var asm = System.Reflection.Assembly.LoadFrom(Assembly);
			
			if (asm != null && asm.GetManifestResourceInfo(Resource) != null) {
				Debug.Print("Loading: '{0}' from '{1}'", Resource, Assembly);
				using (StreamReader reader = new StreamReader(asm.GetManifestResourceStream(Resource))) {
					return reader.ReadToEnd();
				}
			} else {
				Debug.Print("Resource '{0}' not found in '{1}'", Resource, Assembly);
				return null;
			}
		}

		/// <summary>
		/// Bound to the bb prefix by the xmlns:bb attribute that CreateBlackBoardHeader puts on the
		/// manifest root.
		/// </summary>
		private static string bbnsURI = "http://www.blackboard.com/content-packaging/";

		/// <summary>
		/// The initial value is replaced by the loaded bb-package-sig resource on every Execute,
		/// before it is written or zipped.
		/// </summary>
		private static string bbpackagesig = "5BCFE5216F07246237EC906249AA5838";
		private static string bbpackageinfo = null;
		/// <summary>
		/// Template fields filled by Execute, each used as a string.Format pattern. res_text
		/// receives {0} the _N id, {1} the title, {2} the body and {3} the parent's _N; res_folder
		/// gets the same slots with an empty body; res_label and res_coursetoc get {0} and {1};
		/// res_course gets {0} and the model name twice.
		/// </summary>
		private static string res_label = null;
		private static string res_text = null;
		private static string res_course = null;
		private static string res_coursetoc = null;
		private static string res_folder = null;

		/// <summary>
		/// Source model, reloaded by each Execute and walked by Recurse.
		/// </summary>
		private static XmlDocument doc = new XmlDocument();
		private static string BaseDirectory = ".";
		private static string ModelName = "";
		private static string Model = "";
		private static DateTime now;
		/// <summary>
		/// The culture's list separator as characters, used by CreateList to split list attributes;
		/// a separator of several characters splits on each one of them.
		/// </summary>
		private static char[] ListSeparator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator.ToCharArray();

		/// <summary>
		/// Next number for itm/res names. ResetVariables sets it back to 1, so the header always
		/// takes itm00001 and res00001.
		/// </summary>
		private static int idcounter = 1;
		/// <summary>
		/// Next _N id written into .dat files. Only its initializer sets it, so unlike idcounter it
		/// keeps counting across Execute calls in one process.
		/// </summary>
		private static int bbidentifier = 1;
		/// <summary>
		/// Maps a resource id such as res00002 to its _N number as text, here "2". Children look up
		/// their parent item's bb:identifierref in it; Add throws on a repeated key, which the
		/// rising idcounter values prevent within a run.
		/// </summary>
		private static Dictionary<string, string> bbids = new Dictionary<string, string>();

		/// <summary>
		/// Manifest under construction; its root, organization and resources nodes come from
		/// CreateBlackBoardHeader and every node builder appends to them.
		/// </summary>
		private static XmlDocument xml = new XmlDocument();

		/// <summary>
		/// Runs one export of the model file at the given path and returns the zip's full path. The
		/// order matters: state is reset and templates loaded before the header, the header comes
		/// before Recurse because Recurse needs the organization anchor and /manifest/resources,
		/// and every .dat file is written before the archive step collects them.
		/// </summary>
		public static string Execute (string model) {
			Console.WriteLine("[Blackboard Export]");
			Console.WriteLine("Instance=" + model);
			ResetVariables(model);

			// Clean Up Resource files from last session
			var resfiles = Directory.GetFiles(Application.StartupPath, "res*.dat");
			// Old res*.dat files go before generation because the archive step adds every .dat
			// file in this directory, so leftovers from a larger earlier export would be zipped as
			// well.
			foreach (var resfile in resfiles) {
				if (File.Exists(resfile)) { File.Delete(resfile); }
			}

			bbpackageinfo = LoadResource("ObveTro.Scripts.bb-package-info.txt");
			bbpackagesig = LoadResource("ObveTro.Scripts.bb-package-sig.txt");
			res_label = LoadResource("ObveTro.Scripts.res_label.xml");
			res_text = LoadResource("ObveTro.Scripts.res_text.xml");
			res_course = LoadResource("ObveTro.Scripts.res_course.xml");
			res_coursetoc = LoadResource("ObveTro.Scripts.res_coursetoc.xml");
			res_folder = LoadResource("ObveTro.Scripts.res_folder.xml");

			// Load replaces whatever doc held from an earlier run; a missing or malformed file
			// throws here, before any manifest content exists.
			doc.Load(model);
			xml.PreserveWhitespace = true;
			
			// These two files land in the working directory, while the archive gets the same text
			// through AddEntry.
			File.WriteAllText(".bb-package-info", bbpackageinfo);
			File.WriteAllText(".bb-package-sig", bbpackagesig);

			CreateBlackBoardHeader();

			// Children of the model root are attached under the organization element made by the
			// header, beside the header's own item.
			XmlNode anchor = xml.DocumentElement.SelectSingleNode("/manifest/organizations/organization");
			Recurse(doc.DocumentElement, anchor);

			CreateBlackBoardFooter();

			// No declaration node was appended to xml, so the declaration is written here as a
			// processing instruction before the tree is saved through the indenting writer.
			using (var bbxml = new XmlTextWriter("imsmanifest.xml", System.Text.Encoding.UTF8)) {
				bbxml.Formatting = Formatting.Indented;
				bbxml.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
				xml.Save(bbxml);	
			}
			
			string ArchiveFileName = Path.Combine(Application.StartupPath, "bb_export.zip");
			if (File.Exists(ArchiveFileName)) { File.Delete(ArchiveFileName); }
			// Package files go in first; .dat files are added with an empty directory path so each
			// sits at the archive root beside imsmanifest.xml. The *.dat pattern takes every such
			// file in the startup directory, not only res files.
			using(ZipFile archive = new ZipFile()) {
				archive.AddEntry(".bb-package-info", bbpackageinfo);
				archive.AddEntry(".bb-package-sig", bbpackagesig);
				archive.AddFile(@"imsmanifest.xml");
				
				var resfiles2 = Directory.GetFiles(Application.StartupPath, "*.dat", SearchOption.TopDirectoryOnly);
				foreach (var resfile in resfiles2) {
					archive.AddFile(resfile, "");
				}

				archive.Save(ArchiveFileName);
			}
			Console.WriteLine("Archive=" + ArchiveFileName);
			return ArchiveFileName;
		}

		/// <summary>
		/// Depth-first walk: each element child of root is exported under parent, then its own
		/// children are walked under whatever node its handler returned. A handler declared void
		/// yields null from Invoke, so children of such an element are walked with a null parent;
		/// Tasks returns parent unchanged, so its children hang from the same item.
		/// </summary>
		private static void Recurse (XmlNode root, XmlNode parent) {
			Debug.Print(";Recursing Children of {0} <{1}>", root.NodeType.ToString(), root.Name);
			// Indent nests the debug log by depth; the matching Unindent runs after the loop.
			Debug.Indent();
			// Only elements are exported: comment, text and processing-instruction nodes have
			// null Attributes and are skipped. Whitespace between elements is not loaded, since
			// doc keeps PreserveWhitespace false.
			foreach (XmlNode node in root.ChildNodes) {
				if (node.NodeType != XmlNodeType.Element) {
					continue;
				}
				XmlNode current = null;

				if (!HasAttribute(node, "ExportedAs")) {
					Debug.Print("Warning {0} attribute is missing for <{1}>", "ExportedAs", node.Name);
				}

				// Without an ExportedAs attribute the element name picks the handler, so <ZENREVEX>
				// dispatches to ExportedAs_ZENREVEX.
				string methodname = "ExportedAs_" + SafeGetAttribute(node, "ExportedAs", node.Name);
				// GetMethod with only a name finds public methods, and Invoke gets a null target,
				// so a handler must be public and static; the private builders can't be reached
				// through ExportedAs. The match is case-sensitive, so ExportedAs="task" finds
				// nothing.
				MethodInfo mi = typeof(BlackboardExport).GetMethod(methodname);

				if (mi != null) {
					// The fallback message is logged when the attribute is absent or equals the
					// element name.
					if (SafeGetAttribute(node, "ExportedAs", node.Name) == node.Name) {
						Debug.Print("Calling fallback {0}() for <{1}>", mi.Name, node.Name);
					} else {
						Debug.Print("Calling {0}() for <{1}>", mi.Name, node.Name);
					}

					// An exception inside a handler reaches the caller wrapped in a
					// TargetInvocationException.
					current = (XmlNode)mi.Invoke(null, new object[] { node, parent });
				} else {
					Debug.Print("Warning: {0}() is missing for <{1}>", methodname, node.Name);
					// An element with no matching handler goes to ExportedAs_Fallback if such a
					// public method is found; otherwise current stays null and the element adds
					// nothing.
					mi = typeof(BlackboardExport).GetMethod("ExportedAs_Fallback");
					if (mi != null) {
						Debug.Print("Warning: calling ExportedAs_Fallback() for <{1}>", methodname, node.Name);
						current = (XmlNode)mi.Invoke(null, new object[] { node, parent });
					} else {
						Debug.WriteLine("Warning: ExportedAs_Fallback() is missing");
					}

				}

				if (node.HasChildNodes) {
					Recurse(node, current);
				}
			}
			Debug.Unindent();
		}

		/// <summary>
		/// Clears per-run state before each export. bbidentifier and the template fields are left
		/// alone; Execute reloads the templates itself.
		/// </summary>
		private static void ResetVariables(string model) {
			idcounter = 1;
			now = DateTime.Now;
			Model = model;
			BaseDirectory = Path.GetDirectoryName(Model);
			ModelName = Path.GetFileNameWithoutExtension(Model);
			// A document may hold only one root element, so without this a second run's header
			// could not append its bb:manifest.
			xml.RemoveAll();
			bbids.Clear();
		}

		/// <summary>
		/// Creates a course table-of-contents entry: an item with a course/x-bb-coursetoc resource
		/// and a .dat built from res_coursetoc. Unlike the document builders it reads no parent
		/// reference, and its template receives only the _N id and the title.
		/// </summary>
		public static XmlNode ExportedAs_ZENREVEX (XmlNode node, XmlNode parent) {
			string titel = SafeGetAttribute(node, "titel", node.Name);
			string code = SafeGetAttribute(node, "code", node.Name);
			int index = idcounter++;
			string id = string.Format("itm{0:00000}", index);
			string res = string.Format("res{0:00000}", index);
			string file = Path.ChangeExtension(res, ".dat");

			XmlNode item = parent.AppendChild(xml.CreateElement("item"));

			XmlAttribute att = xml.CreateAttribute("bb:identifier");
			att.Value = id;
			item.Attributes.Append(att);
			att = xml.CreateAttribute("bb:identifierref");
			att.Value = res;
			item.Attributes.Append(att);
			XmlNode title = item.AppendChild (xml.CreateElement("title"));
			title.AppendChild(xml.CreateTextNode(titel));
			// title is already the last child of item, so appending it again moves it to the same
			// place and leaves the tree unchanged.
			item.AppendChild(title);


			XmlNode resources = xml.DocumentElement.SelectSingleNode("/manifest/resources");
			XmlNode resource = resources.AppendChild(xml.CreateElement("resource"));
			att = xml.CreateAttribute("bb:file");
			att.Value = file;
			resource.Attributes.Append(att);
			att = xml.CreateAttribute("bb:title");
			att.Value = titel;
			resource.Attributes.Append(att);
			att = xml.CreateAttribute("bb:identifier");
			att.Value = res;
			resource.Attributes.Append(att);
			att = xml.CreateAttribute("bb:type");
			att.Value = "course/x-bb-coursetoc";
			resource.Attributes.Append(att);
			att = xml.CreateAttribute("xml:base");
			att.Value = res;
			resource.Attributes.Append(att);

			Debug.WriteLine(string.Format("{0}={1}", res, bbidentifier));
			// Registering the course entry lets nested items name it as their parent. ZENREVEX skips
			// the parent lookup, so of the handlers shown it is the one that works directly under
			// the organization.
			bbids.Add(res, bbidentifier.ToString());
			// bbids is written before the increment, so the stored number matches the _N placed in
			// this file.
			string theoutput = string.Format(res_coursetoc, "_" + (bbidentifier++), titel);

			File.WriteAllText(file, theoutput);

			return item;
		}

		/// <summary>
		/// Transparent wrapper: returning the incoming parent makes Recurse attach the wrapper's
		/// children directly under that parent, and adds no item or .dat.
		/// </summary>
		public static XmlNode ExportedAs_Tasks (XmlNode node, XmlNode parent) {
			Debug.WriteLine(";Ignoring Tasks Wrapper");
			return parent;
		}
		/// <summary>
		/// The returned folder item becomes the parent of the Task's child elements, whose .dat
		/// files then carry this folder's _N as their parent reference.
		/// </summary>
		public static XmlNode ExportedAs_Task (XmlNode node, XmlNode parent) {
			return CreateTask(node, "titel", parent);
		}
		/// <summary>
		/// Produces nothing; as a void handler it leaves Recurse with a null parent for any child
		/// elements.
		/// </summary>
		public static void ExportedAs_Jit (XmlNode node, XmlNode parent) {
		}
		/// <summary>
		/// indent must parse as an integer or Int32.Parse throws FormatException; the default "0"
		/// only covers a missing attribute.
		/// </summary>
		public static void ExportedAs_TextResource (XmlNode node, XmlNode parent) {
			int i = Int32.Parse(SafeGetAttribute(node, "indent", "0"));
			CreateTitleTextResource(node.Name, SafeGetAttribute(node, "titel", node.Name), SafeGetAttribute(node, "tekst", ""), i, parent);
		}
		public static void ExportedAs_Text (XmlNode node, XmlNode parent) {
			CreateTitleTextNode(node, "titel", "tekst", parent);
		}
		public static void ExportedAs_Html (XmlNode node, XmlNode parent) {
			CreateTitleHtmlNode(node, "titel", "tekst", parent);
		}
		/// <summary>
		/// Turns the leerdoel attribute into a bulleted text document.
		/// </summary>
		public static void ExportedAs_List (XmlNode node, XmlNode parent) {
			CreateList(node, "titel", "leerdoel", parent);
		}
		/// <summary>
		/// Passes the bestand attribute's value as the document body text; no file is read.
		/// </summary>
		public static void ExportedAs_Resource (XmlNode node, XmlNode parent) {
			CreateFileResource(node, "titel", "bestand", parent);
		}
		public static void ExportedAs_Metadata (XmlNode node, XmlNode parent) {
			CreateMetaData(node, parent);
		}
		/// <summary>
		/// Builds a text document from titel and instructie through CreateAssignment.
		/// </summary>
		public static void ExportedAs_Opdracht(XmlNode node, XmlNode parent) {
			CreateAssignment(node, "titel", "instructie", parent);
		}

		/// <summary>
		/// Whole seconds since 1970-01-01 UTC, truncated by the cast after converting a local time
		/// to UTC; 00:01:30.9 UTC gives 90.
		/// </summary>
		private static long Epoch(DateTime dt)
		{
			return (long)(dt.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalSeconds;
		}

		private static string BoolToString(bool b)
		{
			return b ? "true" : "false";
		}

		private static string BoolToInt(bool b)
		{
			return b ? "1" : "0";
		}

		/// <summary>
		/// Returns the named attribute's value, or defaultvalue when it is absent; a present but
		/// empty attribute returns "" rather than the default. node must have an Attributes
		/// collection, which Recurse ensures by passing only elements.
		/// </summary>
		private static string SafeGetAttribute (XmlNode node, string Name, string defaultvalue) {
			if (node.Attributes.GetNamedItem(Name) != null) {
				return node.Attributes.GetNamedItem(Name).Value;
			} else {
				Debug.Indent();
				Debug.Print("*** Attribute {0}.{1} is missing, using default value '{2}' ***", node.Name, Name, defaultvalue);
				Debug.Unindent();
				return defaultvalue;
			}
		}

		/// <summary>
		/// Shares SafeGetAttribute's lookup and feeds only the missing-ExportedAs warning in
		/// Recurse.
		/// </summary>
		private static bool HasAttribute (XmlNode node, string Name) {
			return (node.Attributes.GetNamedItem(Name) != null);
		}

		/// <summary>
		/// Builds an HTML body of an H2 heading ending in a colon, then a UL with one LI per
		/// separator-split piece of listattr. With separator ";" and leerdoel="a;b;" the pieces are
		/// "a", "b" and "", giving three LI lines; a missing attribute gives one empty LI. The
		/// result becomes an ordinary text document through CreateTitleTextNode.
		/// </summary>
		private static XmlNode CreateList (XmlNode node, string titleattr, string listattr, XmlNode parent) {
			int indent = Int32.Parse(SafeGetAttribute(node, "indent", "0"));

			string content = "";
			content += "<H2>" + SafeGetAttribute(node, titleattr, node.Name) + ":</H2><P />\r\n";
			content += @"<UL title=""" + SafeGetAttribute(node, titleattr, node.Name) + @""">";
			string s = SafeGetAttribute(node, listattr, "");
			string[] items = s.Split(ListSeparator);
			foreach (string item in items) {
				content += string.Format("\r\n<LI>{0}</LI>", item);
			}
			content += "\r\n</UL>\r\n";

			return CreateTitleTextNode(node.Name, SafeGetAttribute(node, titleattr, node.Name), content, indent, parent);
		}

		/// <summary>
		/// Same path as a text node; the resource attribute's value itself becomes the body.
		/// </summary>
		private static XmlNode CreateFileResource (XmlNode node, string titleattr, string resattr, XmlNode parent) {
			string name = node.Name;
			string note = SafeGetAttribute(node, titleattr, node.Name);
			string text = SafeGetAttribute(node, resattr, "");
			int indent = Int32.Parse(SafeGetAttribute(node, "indent", "0"));
			return CreateTitleTextNode(name, note, text, indent, parent);
		}

		/// <summary>
		/// Despite its name, this produces a resource/x-bb-document text node built from res_text,
		/// not a res_folder entry.
		/// </summary>
		private static XmlNode CreateFolderResource (XmlNode node, string titleattr, string textattr, XmlNode parent) {
			string name = node.Name;
			string note = SafeGetAttribute(node, titleattr, node.Name);
			string text = SafeGetAttribute(node, textattr, "");
			int indent = Int32.Parse(SafeGetAttribute(node, "indent", "0"));
			return CreateTitleTextNode(name, note, text, indent, parent);
		}

		private static XmlNode CreateMetaData (XmlNode node, XmlNode parent) {
			string content = @"<UL title=""Metadata"">";
			int indent = Int32.Parse(SafeGetAttribute(node, "indent", "0"));
			foreach (XmlAttribute attr in node.Attributes) {
				if (attr.Name != "ExportedAs") {
					string v = attr.Value;
					v = v.Replace("©", "&#x00A9;");
					content += string.Format("\r\n<LI><STRONG>{0}</STRONG>: {1}</LI>", attr.Name, v);
				}
			}
			content += "\r\n</UL>\r\n";
			return CreateTitleTextNode("Metadata", "Metadata", content, indent, parent);
		}

		/// <summary>
		/// Reads title, body and indent from the element, then delegates to the string overload.
		/// </summary>
		private static XmlNode CreateTitleTextNode (XmlNode node, string titleattr, string textattr, XmlNode parent) {
			string name = node.Name;
			string title = SafeGetAttribute(node, titleattr, node.Name);
			string text = SafeGetAttribute(node, textattr, "");
			int indent = Int32.Parse(SafeGetAttribute(node, "indent", "0"));

			return CreateTitleTextNode(name, title, text, indent, parent);
		}
		/// <summary>
		/// Core document builder: appends an item with its title under parent, a
		/// resource/x-bb-document entry to /manifest/resources, and writes res#####.dat from
		/// res_text. parent must be an item whose bb:identifierref is already a key in bbids; the
		/// organization element has no such attribute, so a document placed directly under it fails
		/// at the GetNamedItem lookup with a NullReferenceException.
		/// </summary>
		private static XmlNode CreateTitleTextNode (string name, string title, string text, int indent, XmlNode parent) {
			// On a first run the header uses index 1 and "_1". The first ZENREVEX then gets itm00002,
			// res00002.dat and "_2". A text item under it gets itm00003, res00003.dat and "_3",
			// with "_2" as its parent reference.
			int index = idcounter++;
			string id = string.Format("itm{0:00000}", index);
			string res = string.Format("res{0:00000}", index);
			string file = Path.ChangeExtension(res, ".dat");

			XmlNode item = parent.AppendChild(xml.CreateElement("item"));
			XmlAttribute att = xml.CreateAttribute("bb:identifier");
			att.Value = id;
			item.Attributes.Append(att);
			att = xml.CreateAttribute("bb:identifierref");
			att.Value = res;
			item.Attributes.Append(att);
			XmlNode xmltitle = item.AppendChild(xml.CreateElement("title"));
			xmltitle.AppendChild(xml.CreateTextNode(title));
			item.AppendChild(xmltitle);

			// Including resource in Manifest
			XmlNode resources = xml.DocumentElement.SelectSingleNode("/manifest/resources");
			XmlNode resource = resources.AppendChild(xml.CreateElement("resource"));
			att = xml.CreateAttribute("bb:file");
			att.Value = file;
			resource.Attributes.Append(att);
			att = xml.CreateAttribute("bb:title");
			att.Value = title;
			resource.Attributes.Append(att);
			att = xml.CreateAttribute("bb:identifier");
			att.Value = res;
			resource.Attributes.Append(att);
			att = xml.CreateAttribute("bb:type");
			att.Value = "resource/x-bb-document";
			resource.Attributes.Append(att);
			att = xml.CreateAttribute("xml:base");
			att.Value = res;
			resource.Attributes.Append(att);

			// Resource contents
			string parentidref = parent.Attributes.GetNamedItem("bb:identifierref").Value;
			string parentidRefId = bbids[parentidref];
			Debug.WriteLine(string.Format("{0}={1}", res, bbidentifier));
			bbids.Add(res, bbidentifier.ToString());
			// Slot {3} carries the parent's _N, tying this document to its enclosing item.
			string theoutput = string.Format(res_text, "_" + (bbidentifier++), title, text, "_" + parentidRefId);

			File.WriteAllText(file, theoutput);

			return item;
		}

		/// <summary>
		/// Advances idcounter once here and again inside the overload, so one label uses two
		/// numbers: with idcounter at 5 its files are itm00006 and res00006, and the next node
		/// starts at 7.
		/// </summary>
		private static XmlNode CreateLabelNode(XmlNode node, string titleattr, XmlNode parent)
		{
			int index = idcounter++;
			string name = node.Name;
			string title = SafeGetAttribute(node, titleattr, node.Name);
			int indent = Int32.Parse(SafeGetAttribute(node, "indent", "0"));

			return CreateLabelNode(name, title, indent, parent);
		}
		/// <summary>
		/// Label entries use res_label with only the _N id and title and no parent reference, so
		/// they need no registered parent; they are still added to bbids so children can refer to
		/// them.
		/// </summary>
		private static XmlNode CreateLabelNode(string name, string title, int indent, XmlNode parent)
		{
			int index = idcounter++;
			string id = string.Format("itm{0:00000}", index);
			string res = string.Format("res{0:00000}", index);
			string file = Path.ChangeExtension(res, ".dat");

			XmlNode item = parent.AppendChild(xml.CreateElement("item"));
			XmlAttribute att = xml.CreateAttribute("bb:identifier");
			att.Value = id;
			item.Attributes.Append(att);
			att = xml.CreateAttribute("bb:identifierref");
			att.Value = res;
			item.Attributes.Append(att);
			XmlNode xmltitle = item.AppendChild(xml.CreateElement("title"));
			xmltitle.AppendChild(xml.CreateTextNode(title));
			item.AppendChild(xmltitle);

			// Including resource in Manifest
			XmlNode resources = xml.DocumentElement.SelectSingleNode("/manifest/resources");
			XmlNode resource = resources.AppendChild(xml.CreateElement("resource"));
			att = xml.CreateAttribute("bb:file");
			att.Value = file;
			resource.Attributes.Append(att);
			att = xml.CreateAttribute("bb:title");
			att.Value = title;
			resource.Attributes.Append(att);
			att = xml.CreateAttribute("bb:identifier");
			att.Value = res;
			resource.Attributes.Append(att);
			att = xml.CreateAttribute("bb:type");
			att.Value = "resource/x-bb-document";
			resource.Attributes.Append(att);
			att = xml.CreateAttribute("xml:base");
			att.Value = res;
			resource.Attributes.Append(att);

			// Resource contents
			Debug.WriteLine(string.Format("{0}={1}", res, bbidentifier));
			bbids.Add(res, bbidentifier.ToString());
			string theoutput = string.Format(res_label, "_" + (bbidentifier++), title);

			File.WriteAllText(file, theoutput);

			return item;
		}


		/// <summary>
		/// Like the label overload, it steps idcounter before the inner call steps it again,
		/// leaving a gap of one number per folder built this way.
		/// </summary>
		private static XmlNode CreateFolderNode(XmlNode node, string titleattr, XmlNode parent)
		{
			int index = idcounter++;
			string name = node.Name;
			string title = SafeGetAttribute(node, titleattr, node.Name);
			int indent = Int32.Parse(SafeGetAttribute(node, "indent", "0"));

			return CreateFolderNode(name, title, indent, parent);
		}
		/// <summary>
		/// Folder container used by Task: same manifest entries as a document, but its .dat comes
		/// from res_folder with an empty body slot and the parent's _N, and its returned item
		/// serves as parent for nested elements.
		/// </summary>
		private static XmlNode CreateFolderNode(string name, string title, int indent, XmlNode parent)
		{
			int index = idcounter++;
			string id = string.Format("itm{0:00000}", index);
			string res = string.Format("res{0:00000}", index);
			string file = Path.ChangeExtension(res, ".dat");

			XmlNode item = parent.AppendChild(xml.CreateElement("item"));
			XmlAttribute att = xml.CreateAttribute("bb:identifier");
			att.Value = id;
			item.Attributes.Append(att);
			att = xml.CreateAttribute("bb:identifierref");
			att.Value = res;
			item.Attributes.Append(att);
			XmlNode xmltitle = item.AppendChild(xml.CreateElement("title"));
			xmltitle.AppendChild(xml.CreateTextNode(title));
			item.AppendChild(xmltitle);

			// Including resource in Manifest
			XmlNode resources = xml.DocumentElement.SelectSingleNode("/manifest/resources");
			XmlNode resource = resources.AppendChild(xml.CreateElement("resource"));
			att = xml.CreateAttribute("bb:file");
			att.Value = file;
			resource.Attributes.Append(att);
			att = xml.CreateAttribute("bb:title");
			att.Value = title;
			resource.Attributes.Append(att);
			att = xml.CreateAttribute("bb:identifier");
			att.Value = res;
			resource.Attributes.Append(att);
			att = xml.CreateAttribute("bb:type");
			att.Value = "resource/x-bb-document";
			resource.Attributes.Append(att);
			att = xml.CreateAttribute("xml:base");
			att.Value = res;
			resource.Attributes.Append(att);

			// Resource contents
			string parentidref = parent.Attributes.GetNamedItem("bb:identifierref").Value;
			string parentidRefId = bbids[parentidref];
			Debug.WriteLine(string.Format("{0}={1}", res, bbidentifier));
			bbids.Add(res, bbidentifier.ToString());
			string theoutput = string.Format(res_folder, "_" + (bbidentifier++), title, "", "_" + parentidRefId);

			File.WriteAllText(file, theoutput);

			return item;
		}

		/// <summary>
		/// Builds the same manifest entries and res_text file as CreateTitleTextNode, with the same
		/// requirement that parent be a registered item.
		/// </summary>
		private static XmlNode CreateTitleTextResource(string name, string title, string text, int indent, XmlNode parent) {
			int index = idcounter++;
			string id = string.Format("itm{0:00000}", index);
			string res = string.Format("res{0:00000}", index);
			string file = Path.ChangeExtension(res, ".dat");

			XmlNode item = parent.AppendChild(xml.CreateElement("item"));
			XmlAttribute att = xml.CreateAttribute("bb:identifier");
			att.Value = id;
			item.Attributes.Append(att);
			att = xml.CreateAttribute("bb:identifierref");
			att.Value = res;
			item.Attributes.Append(att);
			XmlNode xmltitle = item.AppendChild(xml.CreateElement("title"));
			xmltitle.AppendChild(xml.CreateTextNode(title));
			item.AppendChild(xmltitle);

			// Including resource in Manifest
			XmlNode resources = xml.DocumentElement.SelectSingleNode("/manifest/resources");
			XmlNode resource = resources.AppendChild(xml.CreateElement("resource"));
			att = xml.CreateAttribute("bb:file");
			att.Value = file;
			resource.Attributes.Append(att);
			att = xml.CreateAttribute("bb:title");
			att.Value = title;
			resource.Attributes.Append(att);
			att = xml.CreateAttribute("bb:identifier");
			att.Value = res;
			resource.Attributes.Append(att);
			att = xml.CreateAttribute("bb:type");
			att.Value = "resource/x-bb-document";
			resource.Attributes.Append(att);
			att = xml.CreateAttribute("xml:base");
			att.Value = res;
			resource.Attributes.Append(att);

			// Resource contents
			string parentidref = parent.Attributes.GetNamedItem("bb:identifierref").Value;
			string parentidRefId = bbids[parentidref];
			Debug.WriteLine(string.Format("{0}={1}", res, bbidentifier));
			bbids.Add(res, bbidentifier.ToString());
			string theoutput = string.Format(res_text, "_" + (bbidentifier++), title, text, "_" + parentidRefId);

			File.WriteAllText(file, theoutput);

			return item;
		}

		/// <summary>
		/// A missing html attribute falls back to the attribute name itself, so an element without
		/// tekst shows the word tekst as its paragraph.
		/// </summary>
		private static XmlNode CreateTitleHtmlNode(XmlNode node, string titleattr, string htmlattr, XmlNode parent) {
			string name = node.Name;
			string title = SafeGetAttribute(node, titleattr, node.Name);
			string html = SafeGetAttribute(node, htmlattr, htmlattr);
			int indent = Int32.Parse(SafeGetAttribute(node, "indent", "0"));

			return CreateTitleHtmlNode(name, title, html, indent, parent);
		}
		private static XmlNode CreateTitleHtmlNode(string name, string title, string html, int indent, XmlNode parent) {
			// The title is repeated inside the body as an H2, then the html is placed as given
			// inside a P.
			return CreateTitleTextNode(name, title, string.Format("<H2>{0}</H2>\r\n<P>{1}</P>\r\n", title, html), indent, parent);
		}

		/// <summary>
		/// studielast falls back to complexiteit, then to "0". With titel="Lezen" and
		/// studielast="3" the folder title becomes "Lezen (3)"; "0" or an empty attribute leaves
		/// the title bare.
		/// </summary>
		private static XmlNode CreateTask (XmlNode node, string titleattr, XmlNode parent) {
			string name = node.Name;
			string title = SafeGetAttribute(node, titleattr, node.Name);
			string studielast = SafeGetAttribute(node, "studielast",  SafeGetAttribute(node, "complexiteit", "0"));
			int indent = Int32.Parse(SafeGetAttribute(node, "indent", "0"));

			if (!string.IsNullOrEmpty(studielast) && studielast != "0") {
				title += " (" + studielast + ")";
			}

			return CreateFolderNode(name, title, indent, parent);
		}

		/// <summary>
		/// Prefixes the instructie text with a heading naming type, which defaults to geen; a
		/// missing instructie shows the word instructie.
		/// </summary>
		private static XmlNode CreateOmschrijving (XmlNode node, XmlNode parent) {
			int indent = Int32.Parse(SafeGetAttribute(node, "indent", "0"));
			string title = SafeGetAttribute(node, "titel", node.Name);
			string text = SafeGetAttribute(node, "instructie", "instructie");
			string type = SafeGetAttribute(node, "type", "geen");

			string html = string.Format("<h2>Instructie voor {0}</h2>{1}", type, text);
			return CreateTitleTextNode(node.Name, title, html, indent, parent);
		}

		/// <summary>
		/// Takes an extra idcounter step before CreateTitleTextNode takes its own, so each
		/// assignment leaves a gap of one in the itm/res numbering.
		/// </summary>
		private static XmlNode CreateAssignment (XmlNode node, string titleattr, string textattr, XmlNode parent) {
			int index = idcounter++;
			string name = node.Name;
			string title = SafeGetAttribute(node, titleattr, node.Name);
			string text = SafeGetAttribute(node, textattr, "");
			int indent = Int32.Parse(SafeGetAttribute(node, "indent", "0"));

			return CreateTitleTextNode(name, title, text, indent, parent);
		}

		/// <summary>
		/// Builds the fixed manifest skeleton: bb:manifest root man00001, organizations defaulting
		/// to toc00001, one organization toc00001 holding the first item, and a resources list. The
		/// first item uses idcounter, 1 after ResetVariables, and gets a course/x-bb-coursesetting
		/// resource titled with ModelName whose .dat comes from res_course. Its res id is not added
		/// to bbids.
		/// </summary>
		private static void CreateBlackBoardHeader() {
			XmlDeclaration xmldecl = xml.CreateXmlDeclaration("1.0", "utf-8", null);
			// Forming Manifest definition "man00001"
			XmlElement manifestroot = xml.CreateElement("bb:manifest");
			manifestroot.SetAttribute("identifier", "man00001");
			manifestroot.SetAttribute("xmlns:bb", bbnsURI);
			xml.AppendChild(manifestroot);

			XmlNode xmlOrganizations = manifestroot.AppendChild(xml.CreateElement("organizations"));
			XmlAttribute organizations__default = xml.CreateAttribute("bb:default");
			organizations__default.Value = "toc00001";
			xmlOrganizations.Attributes.Append(organizations__default);

			string TOCOrganization_identifier = "toc00001";
			XmlNode xmlTOC = xmlOrganizations.AppendChild(xml.CreateElement("organization"));
			XmlAttribute toc__identifier = xml.CreateAttribute("bb:identifier");
			toc__identifier.Value = TOCOrganization_identifier;
			xmlTOC.Attributes.Append(toc__identifier);

			int TOCindex = idcounter++;
			string TOCOrganizationitem_identifier = string.Format("itm{0:00000}", TOCindex);
			string TOCOrganizationitem_identifierref = string.Format("res{0:00000}", TOCindex);
			string TOCOrganizationitem_file = System.IO.Path.ChangeExtension(TOCOrganizationitem_identifierref, ".dat");

			XmlNode xmlItem = xmlTOC.AppendChild(xml.CreateElement("item"));
			XmlAttribute toc_item__identifier = xml.CreateAttribute("bb:identifier");
			toc_item__identifier.Value = TOCOrganizationitem_identifier;
			xmlItem.Attributes.Append(toc_item__identifier);

			XmlAttribute toc_item__identifierref = xml.CreateAttribute("bb:identifierref");
			toc_item__identifierref.Value = TOCOrganizationitem_identifierref;
			xmlItem.Attributes.Append(toc_item__identifierref);

			XmlNode xmlTitle = xmlItem.AppendChild(xml.CreateElement("title"));
			xmlTitle.AppendChild(xml.CreateTextNode("COURSE_DEFAULT.Announcements.APPLICATION.label"));
			xmlItem.AppendChild(xmlTitle);

			XmlNode xmlResources = manifestroot.AppendChild(xml.CreateElement("resources"));
			XmlNode xmlResource = xmlResources.AppendChild(xml.CreateElement("resource"));

			XmlAttribute resource_file = xml.CreateAttribute("bb:file");
			resource_file.Value = TOCOrganizationitem_file;
			xmlResource.Attributes.Append(resource_file);
			
			XmlAttribute resource__title = xml.CreateAttribute("bb:title");
			resource__title.Value = ModelName;
			xmlResource.Attributes.Append(resource__title);

			XmlAttribute resource__identifier = xml.CreateAttribute("bb:identifier");
			resource__identifier.Value = TOCOrganizationitem_identifierref;
			xmlResource.Attributes.Append(resource__identifier);

			XmlAttribute resource__type = xml.CreateAttribute("bb:type");
			resource__type.Value = "course/x-bb-coursesetting";
			xmlResource.Attributes.Append(resource__type);

			XmlAttribute resource__base = xml.CreateAttribute("xml:base");
			resource__base.Value = TOCOrganizationitem_identifierref;
			xmlResource.Attributes.Append(resource__base);
				
			// ModelName fills both of the template's name slots, and bbidentifier's current value
			// becomes the course's _N.
			string courseid = string.Format(res_course, "_" + (bbidentifier++), ModelName, ModelName);
			
			File.WriteAllText(TOCOrganizationitem_file, courseid);	

		}

		/// <summary>
		/// Called after Recurse and before the manifest is saved; its empty body adds nothing to
		/// the manifest.
		/// </summary>
		private static void CreateBlackBoardFooter() {
		}
	

	}
}
