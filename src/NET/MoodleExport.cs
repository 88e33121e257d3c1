/*
 * Converts a course model XML file into a Moodle backup archive. Execute resets the static state,
 * loads the model, builds a moodle.xml skeleton, and then walks the model depth-first. Each
 * element goes through reflection to a public ExportedAs_ handler, chosen by the element's
 * ExportedAs attribute or by its element name. Handlers append course modules to whichever section
 * the shared section counter names, so an element that opens a section must come before its
 * content in document order. Every module takes ids from the shared idcounter, and a module type
 * must have a DETAILS MOD entry (CheckModule) before instances of it are added. Execute then adds
 * the DETAILS flags, saves moodle.xml and zips it together with course_files next to the model.
 */
using System;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Globalization;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Collections.Generic;
using Ionic.Zip;

namespace ObveTro.NET
{
	/// <summary>
	/// All members are static, so one export run at a time owns the counters and both XmlDocuments,
	/// and ResetVariables must run before each build.
	/// </summary>
	class MoodleExport
	{
		/// <summary>
		/// Absolute XPath locations inside the generated backup document; the helpers select the
		/// first match with SelectSingleNode, so each path must already exist when it is used.
		/// </summary>
		const string BLOCKS = "/MOODLE_BACKUP/COURSE/BLOCKS";
		const string COURSE = "/MOODLE_BACKUP/COURSE";
		const string DETAILS = "/MOODLE_BACKUP/INFO/DETAILS";
		const string GRADEBOOK = "/MOODLE_BACKUP/COURSE/GRADEBOOK";
		const string HEADER = "/MOODLE_BACKUP/COURSE/HEADER";
		const string INFO = "/MOODLE_BACKUP/INFO";
		/// <summary>
		/// Values written into a block's POSITION element.
		/// </summary>
		const string LEFT = "l";
		const string MOD = "/MOODLE_BACKUP/INFO/DETAILS/MOD";
		const string MODULES = "/MOODLE_BACKUP/COURSE/MODULES";
		const string MOODLE = "/MOODLE_BACKUP";
		const string QUESTION_CATEGORIES = "/MOODLE_BACKUP/COURSE/QUESTION_CATEGORIES";
		const string RIGHT = "r";
		const string SECTIONS = "/MOODLE_BACKUP/COURSE/SECTIONS";

		/// <summary>
		/// BaseDirectory, ModelName and Model are replaced by ResetVariables from the model path
		/// passed to Execute.
		/// </summary>
		static string BaseDirectory = ".";
		static string ModelName = "";
		static string Model = "";
		/// <summary>
		/// List items in the model are split on every character of the current culture's list
		/// separator, so the same model can split differently on machines with other regional
		/// settings.
		/// </summary>
		static char[] ListSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator.ToCharArray();
		static Dictionary<string, string> File2Zip = new Dictionary<string, string>();
		/// <summary>
		/// Parsed input model; Execute reloads it on each call.
		/// </summary>
		static XmlDocument doc = new XmlDocument();
		/// <summary>
		/// Shared id source for sections, blocks, module instances and course-module entries; each
		/// use post-increments it, so ids are unique within one run.
		/// </summary>
		static int idcounter = 2;
		/// <summary>
		/// Root MOODLE_BACKUP element of the output, set by CreateMoodleHeader.
		/// </summary>
		static XmlNode mb = null;
		/// <summary>
		/// Switches read by CreateMoodleHeader to decide which default blocks and modules go into
		/// section 0; ResetVariables does not change them.
		/// </summary>
		static bool notifications = false;
		static bool forum0 = true;
		static bool resources0 = true;
		/// <summary>
		/// Timestamp captured once per run so every TIMEMODIFIED, ADDED and DATE value in one
		/// export is the same.
		/// </summary>
		static DateTime now;
		/// <summary>
		/// Number of the section new modules are appended to; it starts at -1 so the first
		/// ++section in CreateMoodleHeader yields section 0.
		/// </summary>
		static int section = -1;
		/// <summary>
		/// Counter and prefix used by _getStamp; the counter is not reset between runs.
		/// </summary>
		static int stamp = 0;
		static string stampguid = "";
		/// <summary>
		/// The output document; it is rebuilt from scratch on each run and saved as moodle.xml.
		/// </summary>
		static XmlDocument xml = new XmlDocument();
		/// <summary>
		/// Folder whose contents are zipped under course_files; resource handlers create
		/// resources_{id} subfolders in it.
		/// </summary>
		static string Course_Files = Path.Combine(BaseDirectory, "course_files");

		/// <summary>
		/// Returns the text of an embedded manifest resource from the running executable, or null
		/// when the resource does not exist.
		/// </summary>
		static string LoadResource(string Resource)
		{
			// Removing ".vshost" makes the path point at the real executable when the program runs
			// under the Visual Studio hosting process.
			string Assemblyfilename = System.Windows.Forms.Application.ExecutablePath.Replace(".vshost", "");
			Assembly ThisAssem = Assembly.LoadFrom(Assemblyfilename);
			if (ThisAssem != null && ThisAssem.GetManifestResourceInfo(Resource) != null)
			{
				StreamReader MyResource = new StreamReader(ThisAssem.GetManifestResourceStream(Resource));
				return MyResource.ReadToEnd();
			}
			return null;
		}
		/// <summary>
		/// Returns the full path of the written zip, placed in the model's own directory; for a
		/// model C:\c\Course.xml the outputs are C:\c\moodle.xml, C:\c\course_files and
		/// C:\c\moodle_backup.zip.
		/// </summary>
		static public string Execute(string model)
		{
			Console.WriteLine("[Moodle Export]");
			Console.WriteLine("Instance=" + model);
			// Must come first: it sets BaseDirectory and Course_Files from the model path and
			// gives a new empty output document, which the later steps rely on.
			ResetVariables(model);
			// With no resolver, DTDs or external entities referenced by the model are not fetched
			// while loading.
			doc.XmlResolver = null;
			doc.Load(Model);
			xml.PreserveWhitespace = true;

			//Clear course_files directory
			if (Directory.Exists(Course_Files))
			{
				// Deleting the folder first keeps files from an earlier export out of the new
				// archive.
				Directory.Delete(Course_Files, true);
			}
			Directory.CreateDirectory(Course_Files);

			// Header, recursion and footer must run in this order: handlers append into nodes the
			// header creates, and the footer reads the METACOURSE value that a handler may have
			// changed.
			CreateMoodleHeader();
			Recurse(doc.DocumentElement);
			CreateMoodleFooter();
			// Written to BaseDirectory, which equals the model's directory, so the AddFile call
			// below finds it there.
			XmlTextWriter MoodleXml = new XmlTextWriter(Path.Combine(BaseDirectory, "moodle.xml"), System.Text.Encoding.UTF8);
			MoodleXml.Formatting = Formatting.Indented;
			MoodleXml.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
			xml.Save(MoodleXml);
			MoodleXml.Close();
			// An existing archive is deleted first so Save writes a fresh file rather than
			// updating the old one.
			string ArchiveName = Path.Combine(Path.GetDirectoryName(model),"moodle_backup.zip");
			if (File.Exists(ArchiveName))
			{
				File.Delete(ArchiveName);
			}
			using (ZipFile ExportArchive = new ZipFile())
			{
				// The empty directory argument puts moodle.xml at the archive root, while
				// course_files keeps its folder name inside the zip.
				ExportArchive.AddFile(Path.Combine(Path.GetDirectoryName(model), "moodle.xml"), "");
				ExportArchive.AddDirectory(Path.Combine(Path.GetDirectoryName(model), "course_files"), "course_files");
				ExportArchive.Save(ArchiveName);
			}
			Debug.WriteLine("Archive=" + ArchiveName);
			return ArchiveName;
		}

		/// <summary>
		/// Depth-first walk: a parent's handler runs before its children are visited, so a Task can
		/// open a section that its nested elements then fill. The element passed in is never
		/// dispatched itself; only its descendants are.
		/// </summary>
		static void Recurse(XmlNode root)
		{
			Debug.Print(";Recursing Children of {0} <{1}>", root.NodeType.ToString(), root.Name);
			Debug.Indent();
			foreach (XmlNode child in root.ChildNodes)
			{
				// Comments, text and other nodes that are not elements have no attributes and are
				// not exported.
				if (child.NodeType != XmlNodeType.Element)
				{
					continue;
				}
				// An element <X ExportedAs="Task"> calls ExportedAs_Task; without the attribute
				// the element name is used, so <Opdracht> calls ExportedAs_Opdracht.
				string methodname = "ExportedAs_" + SafeGetAttribute(child, "ExportedAs", child.Name);
				// GetMethod with only a name finds public methods only, so a handler must be
				// public static and take one XmlNode; private helpers such as CreateTask are never
				// reached this way.
				MethodInfo dynMethod = typeof(MoodleExport).GetMethod(methodname);
				if (dynMethod != null)
				{
					if (!HasAttribute(child, "ExportedAs"))
					{
						Debug.Print("*** Calling fallback {0}() for <{1}> ***", dynMethod.Name, child.Name);
					}
					else
					{
						Debug.Print("Calling {0}() for <{1}>", dynMethod.Name, child.Name);
					}
					object[] Params = new object[] { child };
					// A handler exception comes back wrapped in a TargetInvocationException and
					// ends the whole export.
					dynMethod.Invoke(null, Params);
				}
				else
				{
					Debug.Print("*** Export function {0}() is missing for <{1}> ***", methodname, child.Name);
				}
				// Children are visited even when no handler exists for the parent, so nested
				// content is still exported.
				if (child.HasChildNodes)
				{
					Recurse(child);
				}
			}
			Debug.Unindent();
		}
		/// <summary>
		/// Clears per-run state so repeated Execute calls do not add to the previous run's output.
		/// </summary>
		static void ResetVariables(string model)
		{
			// The header's first id (the course id) is therefore 1.
			idcounter = 1;
			now = DateTime.Now;
			section = -1;
			stampguid = "xyyz";
			Model = model;
			BaseDirectory = Path.GetDirectoryName(Model);
			ModelName = Path.GetFileNameWithoutExtension(Model);
			File2Zip.Clear();
			Course_Files = Path.Combine(BaseDirectory, "course_files");
			// A new document is required because CreateMoodleHeader appends a root element, and an
			// XmlDocument can have only one.
			xml = new XmlDocument();
		}

		/// <summary>
		/// Overwrites course-level header values created by CreateMoodleHeader with the titel and
		/// code attributes, falling back to the element name when either is missing.
		/// </summary>
		public static void ExportedAs_ZENREVEX(XmlNode node)
		{
			string Title = SafeGetAttribute(node, "titel", node.Name);
			string CourseCode = SafeGetAttribute(node, "code", node.Name);
			if (xml.DocumentElement.SelectSingleNode("/MOODLE_BACKUP/COURSE/HEADER/FULLNAME") != null) 
				xml.DocumentElement.SelectSingleNode("/MOODLE_BACKUP/COURSE/HEADER/FULLNAME").InnerText = Title;
			if (xml.DocumentElement.SelectSingleNode("/MOODLE_BACKUP/COURSE/HEADER/SHORTNAME") != null) 
				xml.DocumentElement.SelectSingleNode("/MOODLE_BACKUP/COURSE/HEADER/SHORTNAME").InnerText = CourseCode;
			// Only the exact value "true" gives 1; any other value, including a missing attribute,
			// gives 0.
			xml.DocumentElement.SelectSingleNode("/MOODLE_BACKUP/COURSE/HEADER/METACOURSE").InnerText = BoolToInt(SafeGetAttribute(node, "metacourse", "false") == "true");
			//Delete metacourse if not needed
			if (SafeGetAttribute(node, "metacourse", "false") == "false")
			{
				// The COURSE/METACOURSE element is removed only when the attribute is missing or
				// exactly "false"; another value such as "yes" keeps the element, while the header
				// still holds 0.
				xml.DocumentElement.SelectSingleNode(COURSE).RemoveChild(xml.DocumentElement.SelectSingleNode("/MOODLE_BACKUP/COURSE/METACOURSE"));
			}
			//Retro-patch SUMMARY
			string xpath = "/MOODLE_BACKUP/COURSE/SECTIONS/SECTION/NUMBER[. = \"" + section + "\"]/../SUMMARY";
			// Finds the SUMMARY of the section whose NUMBER equals the current section, so the
			// title goes into section 0 if this runs before any Task, otherwise into the latest
			// task section.
			XmlNode n = xml.DocumentElement.SelectSingleNode(xpath);
			if (n != null)
			{
				n.InnerText = "<H2>" + Title + "</H2>";
			}	
		}

		/// <summary>
		/// Adds nothing; Recurse still exports the wrapper's child elements.
		/// </summary>
		public static void ExportedAs_Tasks(XmlNode node)
		{
			Debug.WriteLine(";Ignoring Tasks Wrapper");
		}

		public static void ExportedAs_Task(XmlNode node)
		{
			CreateTask(node, "titel");
		}

		/// <summary>
		/// Adds two modules to the current section, a label with the title and then a folder
		/// resource whose summary is the tekst attribute.
		/// </summary>
		public static void ExportedAs_Jit(XmlNode node)
		{
			CreateLabelNode(node, "titel");
			CreateFolderResource(node, "tekst", "tekst");
		}

		public static void ExportedAs_TextResource(XmlNode node)
		{
			// A non-numeric indent attribute makes int.Parse throw; the same holds in every
			// handler that reads indent.
			int indent = int.Parse(SafeGetAttribute(node, "indent", "0"));
			CreateTitleTextResource(node.Name, SafeGetAttribute(node, "titel", node.Name), SafeGetAttribute(node, "tekst", ""), indent);
		}
		
		public static void ExportedAs_Text(XmlNode node)
		{
			CreateTitleTextNode(node, "titel", "tekst");
		}

		public static void ExportedAs_Html(XmlNode node)
		{
			CreateTitleHtmlNode(node, "titel", "tekst");
		}

		public static void ExportedAs_List(XmlNode node)
		{
			CreateList(node, "titel", "leerdoel");
		}

		public static void ExportedAs_Resource(XmlNode node)
		{
			CreateFileResource(node, "titel", "bestand");
		}

		public static void ExportedAs_Metadata(XmlNode node)
		{
			CreateMetaData(node);
		}

		public static void ExportedAs_Opdracht(XmlNode node)
		{
			CreateAssignment(node, "titel", "instructie");
		}

		static long Epoch(DateTime dt)
		{
			// Whole seconds since 1970-01-01 in UTC, with any fraction dropped; 1970-01-02 00:00
			// UTC gives 86400.
			return (long)(dt.ToUniversalTime() - (new DateTime(1970, 1, 1))).TotalSeconds;
		}

		static string BoolToString(bool b)
		{
			if (b)
			{
				return "true";
			}
			else
			{
				return "false";
			}
		}

		static string BoolToInt(bool b)
		{
			if (b)
			{
				return "1";
			}
			else
			{
				return "0";
			}
		}

		/// <summary>
		/// Returns the named attribute's value, or the default when it is missing, logging the
		/// fallback in debug output. An attribute that is present but empty returns "" rather than
		/// the default.
		/// </summary>
		static string SafeGetAttribute(XmlNode node, string Name, string defaultvalue)
		{
			if (node.Attributes.GetNamedItem(Name) != null)
			{
				return node.Attributes.GetNamedItem(Name).Value;
			}
			else
			{
				Debug.Indent();
				Debug.Print("*** Attribute {0}.{1} is missing, using default value '{2}' ***", new object[] { node.Name, Name, defaultvalue });
				Debug.Unindent();
				return defaultvalue;
			}
		}

		static bool HasAttribute(XmlNode node, string Name)
		{
			return node.Attributes.GetNamedItem(Name) != null;
		}

		/// <summary>
		/// Builds an HTML heading and bullet list from one attribute and stores it as a label in
		/// the current section.
		/// </summary>
		static void CreateList(XmlNode node, string titleattr, string listattr)
		{
			int indent = int.Parse(SafeGetAttribute(node, "indent", "0"));
			string htmlContent = "";
			htmlContent += "<H2>" + SafeGetAttribute(node, titleattr, node.Name) + ":</H2><P />\r\n";
			htmlContent += "<UL title=\"" + SafeGetAttribute(node, titleattr, node.Name) + "\">";
			string listcontent = SafeGetAttribute(node, listattr, "");
			// Each separator character splits the string; "a;b" with ";" gives two items, and an
			// empty or missing attribute still gives one empty <LI>.
			string[] liparts = listcontent.Split(ListSeparator);
			foreach (string item in liparts)
			{
				htmlContent += string.Format("\r\n<LI>{0}</LI>", item);
			}
			htmlContent += "\r\n</UL>\r\n";
			// The title appears again as the label's H1, because CreateTitleTextNode wraps its
			// content with the title.
			CreateTitleTextNode(node.Name, SafeGetAttribute(node, titleattr, node.Name), htmlContent, 	indent);	
		}

		/// <summary>
		/// Creates a directory resource whose folder holds an HTML redirect page, plus a copy of
		/// the source file when it exists locally.
		/// </summary>
		static void CreateFileResource(XmlNode node, string titleattr, string resattr)
		{
			string Title = SafeGetAttribute(node, titleattr, node.Name);
			int indent = int.Parse(SafeGetAttribute(node, "indent", "0"));
			// Each module uses two consecutive ids: with idcounter at 10 the instance gets 10, the
			// section entry gets 11, and the counter ends at 12.
			int id = idcounter++;
			int filecounter = 0;
			string sourcefile = SafeGetAttribute(node, resattr, "");
			string targetfile = Path.GetFileName(sourcefile);
			string resources = string.Format("resources_{0}",id.ToString());
			
			//Create resources directory
			if (!(Directory.Exists(Course_Files + "\\" + resources)))
			{
				// The folder name uses the instance id, which matches the REFERENCE written below.
				Directory.CreateDirectory(Course_Files + "\\" + resources);
			}
			
			//Add module to the course and info sections				
			CheckModule("/MOODLE_BACKUP/INFO/DETAILS/MOD[NAME=\"resource\"]", "resource");
			// CheckModule must come before _appendINSTANCEtoMODULE, because that helper appends
			// under the DETAILS MOD for the type and fails if the entry does not exist.
			_appendINSTANCEtoMODULE("resource", id, node.Name, true, false);
			// The entry goes into the section named by the shared section counter, which must
			// already exist in SECTIONS.
			_appendMODtoSECTION(idcounter++, section, "resource", id, now, "0",  indent, true, false);

			//Add module definition			
			XmlNode newResourceNode = _appendNP(MODULES, "MOD");
			_appendNAT(newResourceNode, "ID", id.ToString());
			_appendNAT(newResourceNode, "MODTYPE", "resource");
			_appendNAT(newResourceNode, "NAME", node.Name);
			_appendNAT(newResourceNode, "TYPE", "directory");
			_appendNAT(newResourceNode, "REFERENCE", "resources_" + id.ToString());
			_appendNAT(newResourceNode, "SUMMARY", node.Name);
			_appendN(newResourceNode, "ALLTEXT");
			_appendN(newResourceNode, "POPUP");
			_appendN(newResourceNode, "OPTIONS");
			_appendNAT(newResourceNode, "TIMEMODIFIED", Epoch(now).ToString());
	
			StreamWriter sw;
			string internalurl;
		
			// Local File
			if (sourcefile != "" && File.Exists(sourcefile))
			{
				// Local branch: for an element <Bron> with id 7 and bestand C:\docs\a.pdf, the
				// file is copied to course_files\resources_7\a.pdf and the page Bron0.htm is
				// written next to it.
				Debug.WriteLine(string.Format("Added Resource '{0}'",sourcefile));
				Debug.WriteLine(string.Format("            as '{0}'", Course_Files + "\\" + resources + "\\" + targetfile));

				// Overwrite is allowed, so two resources naming the same file in one folder do not
				// throw.
				File.Copy(sourcefile, Course_Files + "\\" + resources + "\\" + targetfile, true);

				//Create redirect page
				sw = new StreamWriter(string.Format(Course_Files + "\\" + resources + "\\{0}{1}.htm", node.Name, filecounter));
				sw.WriteLine("<html>");
				sw.WriteLine(" <head>");
				sw.WriteLine("  <title>Redirect</title>");
				sw.WriteLine("  <meta http-equiv=\"Cache-Control\" content=\"no-cache\" />");
				sw.WriteLine("  <meta http-equiv=\"Pragma\" content=\"no-cache\" />");
				sw.WriteLine("  <meta http-equiv=\"refresh\" content=\"0;URL=..\\"+resources+"\\"+targetfile+"\">");
				sw.WriteLine(" </head>");
				sw.WriteLine(" <body bgcolor=\"#ffffff\">");
				// The anchor gets forward slashes (../resources_7/a.pdf), while the meta refresh
				// line above keeps backslashes.
				internalurl = @"..\" + resources + @"\" + targetfile;
				internalurl = string.Join("/", internalurl.Split('\\'));
				sw.WriteLine("Externe Resource (<A HREF=\"" + internalurl + "\">" + Title + "</A>) wordt geladen...");
				sw.WriteLine(" </body>");
				sw.WriteLine("</html>");
				sw.Close(); 
			}
			else
			{
				// When the attribute is empty or not an existing file, its text is used directly
				// as the redirect URL, which lets a web address be given as a resource.
				sw = new StreamWriter(string.Format(Course_Files + "\\" + resources + "\\{0}{1}.htm", node.Name, filecounter));
				sw.WriteLine("<html>");
				sw.WriteLine(" <head>");
				sw.WriteLine("  <title>Redirect</title>");
				sw.WriteLine("  <meta http-equiv=\"Cache-Control\" content=\"no-cache\" />");
				sw.WriteLine("  <meta http-equiv=\"Pragma\" content=\"no-cache\" />");
				sw.WriteLine("  <meta http-equiv=\"refresh\" content=\"0;URL=" + sourcefile + "\">");
				sw.WriteLine(" </head>");
				sw.WriteLine(" <body bgcolor=\"#ffffff\">");
				sw.WriteLine("Externe Resource (<A HREF=\"" + sourcefile + "\">" + Title + "</A>) wordt geladen...");
				sw.WriteLine(" </body>");
				sw.WriteLine("</html>");
				sw.Close(); 
			}
			// filecounter is local and starts at 0, so each call writes exactly one page, named
			// with suffix 0.
			filecounter++;
		}

		/// <summary>
		/// Adds a directory resource to the current section whose name is the title and whose
		/// summary is the text attribute; unlike CreateFileResource it creates no folder or files.
		/// </summary>
		static void CreateFolderResource(XmlNode node, string titleattr, string textattr)
		{
			string Title = SafeGetAttribute(node, titleattr, node.Name);
			string htmlContent = SafeGetAttribute(node, textattr, "");
			int indent = int.Parse(SafeGetAttribute(node, "indent", "0"));

			int id = idcounter++;
			
			//Add module to the course and info sections
			_appendMODtoSECTION(idcounter++, section, "resource", id, now, "0",  indent, true, false);
			CheckModule("/MOODLE_BACKUP/INFO/DETAILS/MOD[NAME=\"resource\"]", "resource");
			_appendINSTANCEtoMODULE("resource", id, node.Name, true, false);

			//Add module definition	
			XmlNode newResourceNode = _appendNP(MODULES, "MOD");
			_appendNAT(newResourceNode, "ID", id);
			_appendNAT(newResourceNode, "MODTYPE", "resource");
			_appendNAT(newResourceNode, "NAME", Title);
			_appendNAT(newResourceNode, "TYPE", "directory");
			// REFERENCE is the element name, not a resources_{id} folder.
			_appendNAT(newResourceNode, "REFERENCE", node.Name);
			if (String.IsNullOrEmpty(htmlContent))
			{
				_appendN(newResourceNode, "SUMMARY");
			}
			else
			{
				_appendNAT(newResourceNode, "SUMMARY", htmlContent);
			}
			_appendN(newResourceNode, "ALLTEXT");
			_appendN(newResourceNode, "POPUP");
			_appendN(newResourceNode, "OPTIONS");
			_appendNAT(newResourceNode, "TIMEMODIFIED", Epoch(now).ToString());
		}

		/// <summary>
		/// Shows every attribute of the element except ExportedAs, including indent, as a bold name
		/// and value list inside a label titled "Metadata".
		/// </summary>
		static void CreateMetaData(XmlNode node)
		{
			string htmlContent = "<UL title=\"Metadata\">";
			int indent = int.Parse(SafeGetAttribute(node, "indent", "0"));

			foreach (XmlAttribute attr in node.Attributes)
			{
				if (attr.Name != "ExportedAs")
				{
					string val = attr.Value;
					val = val.Replace("\u00A9", "&#x00A9;");
					htmlContent += string.Format("\r\n<LI><STRONG>{0}</STRONG>: {1}</LI>", attr.Name, val);
				}
			}
			htmlContent += "\r\n</UL>\r\n";
			CreateTitleTextNode("Metadata", "Metadata", htmlContent, indent);
		}

		/// <summary>
		/// When the text attribute is missing, its own name is used as the text, so a Text element
		/// without tekst shows the word "tekst".
		/// </summary>
		static void CreateTitleTextNode(XmlNode node, string titleattr, string textattr)
		{
			int indent = int.Parse(SafeGetAttribute(node, "indent", "0"));
			CreateTitleTextNode(node.Name, SafeGetAttribute(node, titleattr, node.Name), SafeGetAttribute(node, textattr, textattr), indent);
		}
		/// <summary>
		/// Adds a label module to the current section whose content is the title as H1, followed by
		/// the text and a paragraph break.
		/// </summary>
		static void CreateTitleTextNode(string name, string title, string text, int indent)
		{
			int id = idcounter++;

			//Add module to the course and info sections	
			CheckModule("/MOODLE_BACKUP/INFO/DETAILS/MOD[NAME=\"label\"]", "label");
			_appendINSTANCEtoMODULE("label", id, name, true, false);
			_appendMODtoSECTION(idcounter++, section, "label", id, now, "0",  indent, true, false);

			// Add module definition			
			XmlNode newTextNode = _appendNP(MODULES, "MOD");
			_appendNAT(newTextNode, "ID", id.ToString());
			_appendNAT(newTextNode, "MODTYPE", "label");
			_appendNAT(newTextNode, "NAME", title);
			// The HTML is stored as a text node, so XmlDocument escapes the angle brackets when
			// the file is saved.
			_appendNAT(newTextNode, "CONTENT", string.Format("<H1>{0}</H1>{1}<P/>", title, text));
			_appendNAT(newTextNode, "TIMEMODIFIED", Epoch(now).ToString());
		}


		/// <summary>
		/// Like CreateTitleTextNode, but the label content is only the H1 title.
		/// </summary>
		static void CreateLabelNode(XmlNode node, string titleattr)
		{
			int indent = int.Parse(SafeGetAttribute(node, "indent", "0"));
			CreateLabelNode(node.Name, SafeGetAttribute(node, titleattr, node.Name), indent);
		}
		static void CreateLabelNode(string name, string title, int indent)
		{
			int id = idcounter++;

			//Add module to the course and info sections	
			CheckModule("/MOODLE_BACKUP/INFO/DETAILS/MOD[NAME=\"label\"]", "label");
			_appendINSTANCEtoMODULE("label", id, name, true, false);
			_appendMODtoSECTION(idcounter++, section, "label", id, now, "0",  indent, true, false);

			// Add module definition			
			XmlNode newTextNode = _appendNP(MODULES, "MOD");
			_appendNAT(newTextNode, "ID", id.ToString());
			_appendNAT(newTextNode, "MODTYPE", "label");
			_appendNAT(newTextNode, "NAME", title);
			_appendNAT(newTextNode, "CONTENT", string.Format("<H1>{0}</H1>",title));
			_appendNAT(newTextNode, "TIMEMODIFIED", Epoch(now).ToString());
		}

		/// <summary>
		/// Adds a text resource whose content is stored inline in ALLTEXT; the element name is used
		/// for both NAME and SUMMARY, and the title argument is not written anywhere.
		/// </summary>
		static void CreateTitleTextResource(string name, string title, string text, int indent)
		{
			int id = idcounter++;

			//Add module to the course and info sections	
			CheckModule("/MOODLE_BACKUP/INFO/DETAILS/MOD[NAME=\"resource\"]", "resource");
			_appendINSTANCEtoMODULE("resource", id, name, true, false);
			_appendMODtoSECTION(idcounter++, section, "resource", id, now, "0",  indent, true, false);

			// Add module definition			
			XmlNode newTextNode = _appendNP(MODULES, "MOD");
			_appendNAT(newTextNode, "ID", id.ToString());
			_appendNAT(newTextNode, "MODTYPE", "resource");
			_appendNAT(newTextNode, "NAME", name);
			_appendNAT(newTextNode, "TYPE", "text");
			_appendNAT(newTextNode, "REFERENCE", "");
			_appendNAT(newTextNode, "SUMMARY", name + ".");
			_appendNAT(newTextNode, "ALLTEXT", text);
			_appendN(newTextNode, "POPUP");
			_appendN(newTextNode, "OPTIONS");
			_appendNAT(newTextNode, "TIMEMODIFIED", Epoch(now).ToString());
		}

		/// <summary>
		/// Adds a file resource and writes its HTML file to disk; with id 12 and element
		/// &lt;Intro&gt; the file is course_files\resources_12\Intro.htm, matching REFERENCE
		/// resources_12/Intro.htm.
		/// </summary>
		static void CreateTitleHtmlNode(XmlNode node, string titleattr, string htmlattr)
		{
			string name = node.Name;
			string title = SafeGetAttribute(node, titleattr, node.Name);
			string text = SafeGetAttribute(node, htmlattr, htmlattr);
			int indent = int.Parse(SafeGetAttribute(node, "indent", "0"));

			int id = idcounter++;

			//Add module to the course and info sections	
			CheckModule("/MOODLE_BACKUP/INFO/DETAILS/MOD[NAME=\"resource\"]", "resource");
			_appendINSTANCEtoMODULE("resource", id, name, true, false);
			_appendMODtoSECTION(idcounter++, section, "resource", id, now, "0", indent, true, false);

			// Add module definition			
			XmlNode newNode = _appendNP(MODULES, "MOD");
			_appendNAT(newNode, "ID", id.ToString());
			_appendNAT(newNode, "MODTYPE", "resource");
			_appendNAT(newNode, "NAME", name);
			_appendNAT(newNode, "TYPE", "file");
			// Forward slashes and the instance id must match the folder and file created below, or
			// the resource points at nothing.
			_appendNAT(newNode, "REFERENCE", "resources_" + id + "/" + name + ".htm");
			_appendNAT(newNode, "SUMMARY", name+".");
			_appendN(newNode, "ALLTEXT");
			_appendN(newNode, "POPUP");
			_appendN(newNode, "OPTIONS");
			_appendNAT(newNode, "TIMEMODIFIED", Epoch(now).ToString());

			//Create resources directory			
			string path = Path.Combine(Course_Files, string.Format("resources_{0}", id));
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}

			//Create HTML file
			string fn = Path.Combine(path, name + ".htm");
			// The element name becomes the file name, so the name of every element exported this
			// way must be valid in a path.
			using (StreamWriter sw = new StreamWriter(fn))
			{
				sw.Write(string.Format("<H2>{0}</H2>\r\n", title));
				sw.Write(string.Format("<P>{0}</P>\r\n", text));
			}
		}
		/// <summary>
		/// Opens a new section that later modules attach to, with the title as the section summary.
		/// </summary>
		static void CreateTask(XmlNode node, string titleattr)
		{
			Debug.WriteLine(string.Format("Section: {0}", section.ToString()));
			string title = SafeGetAttribute(node, titleattr, node.Name);
			// studielast takes priority over complexiteit; with neither present the value is "0"
			// and nothing is added, while titel "Week 1" with studielast "4" gives "Week 1 (4)".
			string extra= SafeGetAttribute(node, "studielast", SafeGetAttribute(node, "complexiteit", "0"));
			if (!(string.IsNullOrEmpty(extra)) && extra != "0")
			{
				title = title + " (" + extra + ")";
			}
			// Pre-incrementing moves the shared section number to the new section before it is
			// created, so every following module lands in it until the next Task.
			_appendSECTION(idcounter++, ++section, "<H2>" + title + "</H2>", true);
		}

		/// <summary>
		/// Builds a label whose content is an H2 instruction heading for the type attribute
		/// (default "geen"), followed by the instructie text.
		/// </summary>
		static void CreateOmschrijving(XmlNode node)
		{
			int indent = int.Parse(SafeGetAttribute(node, "indent", "0"));
			string titel = SafeGetAttribute(node, "titel", node.Name);
			string instructie = SafeGetAttribute(node, "instructie", "instructie");
			string Type = SafeGetAttribute(node, "type", "geen");
			string htmlContent = string.Format("<h2>Instructie voor {0}</h2>{1}",Type, instructie);
			CreateTitleTextNode(node.Name, titel, htmlContent, indent);
		}

		/// <summary>
		/// Adds an offline assignment with fixed defaults; the description comes from the text
		/// attribute, or is empty.
		/// </summary>
		static void CreateAssignment(XmlNode node, string titleattr, string textattr)
		{
			int id = idcounter++;

			string title = SafeGetAttribute(node, titleattr, node.Name);
			string text = SafeGetAttribute(node, textattr, "");
			int indent = int.Parse(SafeGetAttribute(node, "indent", "0"));

			//Add module to the course and info sections
			CheckModule("/MOODLE_BACKUP/INFO/DETAILS/MOD[NAME=\"assignment\"]", "assignment");
			_appendMODtoSECTION(idcounter++, section, "assignment", id, now, "0",  indent, true, false);
			// Assignment instances are the only ones registered with USERINFO true.
			_appendINSTANCEtoMODULE("assignment", id, title, true, true);

			// Add module definition			
			XmlNode newTextNode = _appendNP(MODULES, "MOD");
			_appendNAT(newTextNode, "ID", id);
			_appendNAT(newTextNode, "MODTYPE", "assignment");
			_appendNAT(newTextNode, "NAME", title);
			_appendNAT(newTextNode, "DESCRIPTION", text);
			_appendNAT(newTextNode, "FORMAT", "1");
			_appendNAT(newTextNode, "RESUBMIT", "0");
			_appendNAT(newTextNode, "PREVENTLATE", "0");
			_appendNAT(newTextNode, "EMAILTEACHERS", "0");
			_appendNAT(newTextNode, "TYPE", "0");
			_appendNAT(newTextNode, "VAR1", "0");
			_appendNAT(newTextNode, "VAR2", "0");
			_appendNAT(newTextNode, "VAR3", "0");
			_appendNAT(newTextNode, "VAR4", "0");
			_appendNAT(newTextNode, "VAR5", "0");
			_appendNAT(newTextNode, "ASSIGNMENTTYPE", "offline");
			_appendNAT(newTextNode, "MAXBYTES", "2097152");
			_appendNAT(newTextNode, "TIMEDUE", "0");
			_appendNAT(newTextNode, "TIMEAVAILABLE", "0");
			_appendNAT(newTextNode, "GRADE", "0");
			_appendNAT(newTextNode, "TIMEMODIFIED", now);
			_appendN(newTextNode, "SUBMISSIONS");
		}

		/// <summary>
		/// Builds the skeleton every later step appends into: the top-level nodes, the COURSE
		/// children, INFO, the course HEADER, default blocks, section 0 and its default modules.
		/// The order inside matters, because each _appendNP and _appendNATP call selects a parent
		/// created earlier.
		/// </summary>
		static void CreateMoodleHeader()
		{
			// The document must still be empty here, or appending a second root element throws.
			mb = xml.AppendChild(xml.CreateElement("MOODLE_BACKUP"));
			_appendNP(MOODLE, "INFO");
			_appendNP(MOODLE, "ROLES");
			_appendNP(MOODLE, "COURSE");

			_appendNP(COURSE, "HEADER");
			_appendNP(COURSE, "METACOURSE");
			_appendNP(COURSE, "BLOCKS");
			_appendNP(COURSE, "SECTIONS");
			_appendNATP(COURSE, "GRADEBOOK","");
			_appendNP(COURSE, "MODULES");
			_appendNATP(COURSE, "FORMATDATA", "");

			// Fixed INFO values; only DATE depends on the run.
			_appendNATP(INFO, "NAME", "backup-cf101-20060824-1226.zip");
			_appendNATP(INFO, "MOODLE_VERSION", "2007021520");
			_appendNATP(INFO, "MOODLE_RELEASE", "1.8.2+");
			_appendNATP(INFO, "BACKUP_VERSION", "2007022100");
			_appendNATP(INFO, "BACKUP_RELEASE", "1.8+");
			_appendNATP(INFO, "DATE", Epoch(now).ToString());
			_appendNATP(INFO, "ORIGINAL_WWWROOT", "http://localhost/moodle");
			_appendNATP(INFO, "ZIP_METHOD", "internal");
			_appendNP(INFO, "DETAILS");

			// The course id is kept because every block uses it as PAGEID.
			int _course0 = idcounter++;
			_appendNATP(HEADER,"ID",_course0);
			_appendNP(HEADER,"CATEGORY");
			_appendNATP("/MOODLE_BACKUP/COURSE/HEADER/CATEGORY", "ID", idcounter++);
			_appendNATP("/MOODLE_BACKUP/COURSE/HEADER/CATEGORY", "NAME", "Miscellaneous");
			_appendNATP(HEADER, "PASSWORD", "");
			_appendNATP(HEADER, "FULLNAME", Path.GetFileNameWithoutExtension(Model));
			_appendNATP(HEADER, "SHORTNAME", Path.GetFileNameWithoutExtension(Model));
			_appendNP(HEADER, "IDNUMBER");
			_appendNATP(HEADER, "SUMMARY", "Beschrijving");
			_appendNATP(HEADER, "FORMAT", "topics");
			_appendNATP(HEADER, "SHOWGRADES", BoolToInt(false));
			_appendNATP(HEADER, "NEWSITEMS", "5");
			_appendNATP(HEADER, "TEACHER", "Begeleider");
			_appendNATP(HEADER, "TEACHERS", "Begeleiders");
			_appendNATP(HEADER, "STUDENT", "Student");
			_appendNATP(HEADER, "STUDENTS", "Studenten");
			_appendNATP(HEADER, "GUEST", "0");
			_appendNATP(HEADER, "STARTDATE", now);
			// This starting value is overwritten by _appendSECTION each time a section is added.
			_appendNATP(HEADER, "NUMSECTIONS", "2");
			_appendNATP(HEADER, "MAXBYTES", "2097152");
			_appendNATP(HEADER, "SHOWREPORTS", BoolToInt(false));
			_appendNATP(HEADER, "GROUPMODE", BoolToInt(false));
			_appendNATP(HEADER, "GROUPMODEFORCE", BoolToInt(false));
			_appendNP(HEADER, "LANG");
			_appendNP(HEADER, "THEME");
			_appendNP(HEADER, "COST");
			_appendNATP(HEADER, "CURRENCY", "USD");
			_appendNATP(HEADER, "MARKER", BoolToInt(false));
			_appendNATP(HEADER, "VISIBLE", BoolToInt(false));
			_appendNATP(HEADER, "HIDDENSECTIONS", BoolToInt(false));
			_appendNATP(HEADER, "TIMECREATED", Epoch(now).ToString());
			_appendNATP(HEADER, "TIMEMODIFIED", Epoch(now).ToString());
			_appendNATP(HEADER, "METACOURSE", BoolToInt(false));
			_appendNATP(HEADER, "EXPIRENOTIFY", BoolToInt(false));
			_appendNATP(HEADER, "NOTIFYSTUDENTS", BoolToInt(false));
			_appendNATP(HEADER, "EXPIRYTHRESHOLD", "864000");
			_appendNATP(HEADER, "ENROLLABLE", BoolToInt(true));
			_appendNATP(HEADER, "ENROLSTARTDATE", "0");
			_appendNATP(HEADER, "ENROLENDDATE", "0");
			_appendNATP(HEADER, "ENROLPERIOD", "0");
			_appendNATP(HEADER, "ROLES_OVERRIDES", "");
			_appendNATP(HEADER, "ROLES_ASSIGNMENTS", "");

			// Blocks 
			_appendBLOCK(_course0, "yui_menu", "course-view", LEFT, 0, true, "Tzo2OiJvYmplY3QiOjIxOntzOjEzOiJpdGVtX2NhbGVuZGFyIjtzOjQ6ImhpZGUiO3M6MTQ6Iml0ZW1fZ3JhZGVib29rIjtzOjQ6ImhpZGUiO3M6MTM6Iml0ZW1fbWVzc2FnZXMiO3M6NDoiaGlkZSI7czoxNDoiaXRlbV9tb2RfZm9ydW0iO3M6NDoiaGlkZSI7czoxNzoiaXRlbV9tb2RfcmVzb3VyY2UiO3M6NDoiaGlkZSI7czoxOToiaXRlbV9tb2RfYXNzaWdubWVudCI7czo0OiJoaWRlIjtzOjEzOiJpdGVtX21vZF9xdWl6IjtzOjQ6ImhpZGUiO3M6MTI6Iml0ZW1fb3V0bGluZSI7czo0OiJzaG93IjtzOjE3OiJpdGVtX3BhcnRpY2lwYW50cyI7czo0OiJoaWRlIjtzOjc6Im1heHNpemUiO3M6MjoiMjUiO3M6NToidHJ1bmMiO3M6MzoiLi4uIjtzOjExOiJpbnRyb2FjdGlvbiI7czo5OiJpbnRyb2hpZGUiO3M6Nzoib3JkZXJfMCI7czo4OiJjYWxlbmRhciI7czo3OiJvcmRlcl8xIjtzOjk6ImdyYWRlYm9vayI7czo3OiJvcmRlcl8yIjtzOjg6Im1lc3NhZ2VzIjtzOjc6Im9yZGVyXzMiO3M6OToibW9kX2ZvcnVtIjtzOjc6Im9yZGVyXzQiO3M6MTI6Im1vZF9yZXNvdXJjZSI7czo3OiJvcmRlcl81IjtzOjE0OiJtb2RfYXNzaWdubWVudCI7czo3OiJvcmRlcl82IjtzOjg6Im1vZF9xdWl6IjtzOjc6Im9yZGVyXzciO3M6Nzoib3V0bGluZSI7czo3OiJvcmRlcl84IjtzOjEyOiJwYXJ0aWNpcGFudHMiO30=");
			// The configuration strings are passed through unchanged as block CONFIGDATA.
			_appendBLOCK(_course0, "dynamic_course_list", "course-view", LEFT, 1, true, "Tzo4OiJzdGRDbGFzcyI6Mjp7czo5OiJjb3Vyc2VfaWQiO3M6MjoiNTQiO3M6NToidGl0bGUiO3M6MTY6IlV3IHRpdGVsIGhpZXIuLi4iO30=");
			_appendBLOCK(_course0, "admin", "course-view", LEFT, 2, true);
			if (notifications)
				_appendBLOCK(_course0, "notification", "course-view", LEFT, 2, true);
		
			// summary
			_appendSECTION(idcounter++, ++section, "SECTION", true);

			// Section 0 already exists at this point, so the default forum, resources folder and
			// optional notifications module are attached to it.
			if (forum0)
			{
				// Same two-id scheme as the other modules: the instance id first, then the section
				// entry id.
				int _forum0 = idcounter++;
				_appendMODtoSECTION(idcounter++, section, "forum", _forum0, now, "0",  0, true, false);
				CheckModule("/MOODLE_BACKUP/INFO/DETAILS/MOD[NAME=\"forum\"]", "forum");
				_appendINSTANCEtoMODULE("forum", _forum0, "Nieuwsforum", true, false);
				XmlNode _forum = _appendNP(MODULES, "MOD");

				_appendNAT(_forum, "ID", _forum0);
				_appendNAT(_forum, "MODTYPE", "forum");
				_appendNAT(_forum, "TYPE", "news");
				_appendNAT(_forum, "NAME", "Nieuwsberichten");
				_appendNAT(_forum, "INTRO", "Algemeen nieuws");
				_appendNAT(_forum, "ASSESSED", "0");
				_appendNAT(_forum, "ASSESSTIMESTART", "0");
				_appendNAT(_forum, "ASSESSTIMEFINISH", "0");
				_appendNAT(_forum, "MAXBYTES", "0");
				_appendNAT(_forum, "SCALE", "0");
				_appendNAT(_forum, "FORCESUBSCRIBE", "1");
				_appendNAT(_forum, "TRACKINGTYPE", "1");
				_appendNAT(_forum, "RSSTYPE", "0");
				_appendNAT(_forum, "RSSARTICLES", "0");
				_appendNAT(_forum, "TIMEMODIFIED", Epoch(now).ToString());
				_appendNAT(_forum, "WARNAFTER", "0");
				_appendNAT(_forum, "BLOCKAFTER", "0");
				_appendNAT(_forum, "BLOCKPERIOD", "0");
			}
			// This folder resource references "Bronnen" directly and creates no folder under
			// course_files.
			if (resources0)
			{
				int _resources0 = idcounter++;
				_appendMODtoSECTION(idcounter++, section, "resource", _resources0, now, "0",  0, true, false);
				CheckModule("/MOODLE_BACKUP/INFO/DETAILS/MOD[NAME=\"resource\"]", "resource");
				_appendINSTANCEtoMODULE("resource", _resources0, "Bronnen", true, false);
				XmlNode _resources = _appendNP(MODULES, "MOD");
				_appendNAT(_resources, "ID", _resources0);
				_appendNAT(_resources, "MODTYPE", "resource");
				_appendNAT(_resources, "NAME", "Bronnen");
				_appendNAT(_resources, "TYPE", "directory");
				_appendNAT(_resources, "REFERENCE", "Bronnen");
				_appendNAT(_resources, "SUMMARY", "Bronnen bij deze cursus");
				_appendN(_resources, "ALLTEXT");
				_appendN(_resources, "POPUP");
				_appendN(_resources, "OPTIONS");
				_appendNAT(_resources, "TIMEMODIFIED", Epoch(now).ToString());
			}
			// Uses the same flag as the notification block above, so the block and the module are
			// added together or not at all.
			if (notifications)
			{
				int _notifications0 = idcounter++;
				_appendMODtoSECTION(idcounter++, section, "notifications", _notifications0, now, "0",  0, true, false);
				CheckModule("/MOODLE_BACKUP/INFO/DETAILS/MOD[NAME=\"notifications\"]", "notifications");
				_appendINSTANCEtoMODULE("notifications", _notifications0, "Notifications", true, false);
				XmlNode _notifications = _appendNP(MODULES, "MOD");
				_appendNAT(_notifications, "ID", _notifications0.ToString());
				_appendNAT(_notifications, "MODTYPE", "notifications");
				_appendNAT(_notifications, "NAME", "Notificaties");
				_appendN(_notifications, "CONTENT");
				_appendNAT(_notifications, "TIMEMODIFIED", Epoch(now).ToString());
			}
		}

		/// <summary>
		/// Must run after Recurse, because ExportedAs_ZENREVEX can change the header METACOURSE value
		/// that is mirrored here as "true" or "false".
		/// </summary>
		static void CreateMoodleFooter()
		{
			// The header METACOURSE value "1" is mirrored here as "true"; any other text gives
			// "false".
			_appendNATP(DETAILS, "METACOURSE", BoolToString(xml.DocumentElement.SelectSingleNode("/MOODLE_BACKUP/COURSE/HEADER/METACOURSE").InnerText.Equals("1")));
			_appendNATP(DETAILS, "USERS","none");
			_appendNATP(DETAILS, "LOGS", BoolToString(false));
			_appendNATP(DETAILS, "USERFILES", BoolToString(false));
			_appendNATP(DETAILS, "COURSEFILES", BoolToString(true));
			_appendNATP(DETAILS, "MESSAGES", BoolToString(false));
			_appendNATP(DETAILS, "BLOCKFORMAT", "instances");
		}

		/// <summary>
		/// Sets the attribute on the node, replacing an existing attribute with the same name.
		/// </summary>
		static XmlNode _appendAttribute(XmlNode node, string name, string value)
		{
			XmlAttribute attr = node.OwnerDocument.CreateAttribute(name);
			attr.Value = value;
			return node.Attributes.SetNamedItem(attr);
		}

		/// <summary>
		/// Appends a BLOCK under COURSE/BLOCKS with its own id from idcounter; null or empty
		/// configdata gives an empty CONFIGDATA element. Because ROLES_ASSIGNMENTS is empty, the
		/// return value is that element.
		/// </summary>
		static XmlNode _appendBLOCK(int pageid, string name, string pagetype, string position, int weight, bool visible, string configdata)
		{
			XmlNode BLOCKSnode = xml.DocumentElement.SelectSingleNode(BLOCKS);
			XmlNode newBlockNode = _appendN(BLOCKSnode, "BLOCK");
			_appendNAT(newBlockNode, "ID", idcounter++);
			_appendNAT(newBlockNode, "NAME", name);
			_appendNAT(newBlockNode, "PAGEID", pageid);
			_appendNAT(newBlockNode, "PAGETYPE", pagetype);
			_appendNAT(newBlockNode, "POSITION", position);
			_appendNAT(newBlockNode, "WEIGHT", weight);
			_appendNAT(newBlockNode, "VISIBLE", BoolToInt(visible));
			if (string.IsNullOrEmpty(configdata))
			{
				_appendN(newBlockNode, "CONFIGDATA");
			}
			else
			{
				_appendNAT(newBlockNode, "CONFIGDATA", configdata);
			}
			_appendNAT(newBlockNode, "ROLES_OVERRIDES", "");
			return _appendNAT(newBlockNode, "ROLES_ASSIGNMENTS", "");	
		}
		
		static XmlNode _appendBLOCK(int pageid, string name, string pagetype, string position, int weight, bool visible)
		{
			return _appendBLOCK(pageid, name, pagetype, position, weight, visible, null);
		}
		
		/// <summary>
		/// Registers a module instance under the DETAILS MOD whose NAME equals type; the entry must
		/// exist first, which callers ensure with CheckModule.
		/// </summary>
		static XmlNode _appendINSTANCEtoMODULE(string type, int id, string name, bool included, bool userinfo)
		{
			string XPath = "/MOODLE_BACKUP/INFO/DETAILS/MOD[NAME=\"" + type + "\"]/INSTANCES";
			// A type with no DETAILS entry leaves this null, and the append below then throws.
			XmlNode INSTANCESnode = xml.DocumentElement.SelectSingleNode(XPath);
			XmlNode newINSTANCEnode = _appendN(INSTANCESnode, "INSTANCE");
			_appendNAT(newINSTANCEnode, "ID", id);
			_appendNAT(newINSTANCEnode, "NAME", name);
			_appendNAT(newINSTANCEnode, "INCLUDED", BoolToString(included));
			_appendNAT(newINSTANCEnode, "USERINFO", BoolToString(userinfo));
			return newINSTANCEnode;
		}

		/// <summary>
		/// Creates the DETAILS MOD entry for a module type and returns its empty INSTANCES element.
		/// </summary>
		static XmlNode _appendMOD(string name, bool included, bool userinfo)
		{
			XmlNode DETAILSnode = xml.DocumentElement.SelectSingleNode(DETAILS);
			XmlNode newMODnode = _appendN(DETAILSnode, "MOD");
			_appendNAT(newMODnode, "NAME", name);
			_appendNAT(newMODnode, "INCLUDED", BoolToString(included));
			_appendNAT(newMODnode, "USERINFO", BoolToString(userinfo));
			return _appendN(newMODnode, "INSTANCES");
		}

		/// <summary>
		/// Appends a course-module entry linking a module instance to a section. ADDED is written
		/// as epoch seconds through the DateTime overload of _appendNAT.
		/// </summary>
		static XmlNode _appendMODtoSECTION(int modid, int sectionnumber, string type, int instance, DateTime added, string score, int indent, bool visible, bool groupmode)
		{
			// NUMBER is compared as text, so section 3 matches <NUMBER>3</NUMBER>; the result is
			// the MODS child that _appendSECTION created.
			string XPath = "/MOODLE_BACKUP/COURSE/SECTIONS/SECTION[NUMBER=\"" + sectionnumber + "\"]/MODS";
			XmlNode SECTIONnode = xml.DocumentElement.SelectSingleNode(XPath);
			XmlNode newMODnode = _appendN(SECTIONnode, "MOD");
			_appendNAT(newMODnode, "ID", modid);
			_appendNAT(newMODnode, "TYPE", type);
			_appendNAT(newMODnode, "INSTANCE", instance);
			_appendNAT(newMODnode, "ADDED", added);
			_appendNAT(newMODnode, "SCORE", score);
			_appendNAT(newMODnode, "INDENT", indent);
			_appendNAT(newMODnode, "VISIBLE", BoolToInt(visible));
			_appendNAT(newMODnode, "GROUPMODE",BoolToInt(groupmode));
			_appendN(newMODnode, "ROLES_OVERRIDES");
			_appendN(newMODnode, "ROLES_ASSIGNMENTS");
			return newMODnode;
		}

		static XmlNode _appendN(XmlNode node, string name)
		{
			return node.AppendChild(node.OwnerDocument.CreateElement(name));
		}

		/// <summary>
		/// Empty or null text gives an empty element and returns that element; otherwise it returns
		/// the text node, not the element, so callers that keep the result must know which case
		/// they hit.
		/// </summary>
		static XmlNode _appendNAT(XmlNode node, string name, string text)
		{
			// Empty elements are saved as self-closing tags, unlike _appendNATP, which always adds
			// a text node.
			if (String.IsNullOrEmpty(text))
				return _appendN(node, name);
			else
				return node.AppendChild(node.OwnerDocument.CreateElement(name)).AppendChild(node.OwnerDocument.CreateTextNode(text));
		}

		/// <summary>
		/// These overloads always add a text node and return it; DateTime values are written as
		/// epoch seconds.
		/// </summary>
		static XmlNode _appendNAT(XmlNode node, string name, int num)
		{
			return node.AppendChild(node.OwnerDocument.CreateElement(name)).AppendChild(node.OwnerDocument.CreateTextNode(num.ToString()));
		}
		static XmlNode _appendNAT(XmlNode node, string name, DateTime date)
		{
			return node.AppendChild(node.OwnerDocument.CreateElement(name)).AppendChild(node.OwnerDocument.CreateTextNode(Epoch(date).ToString()));
		}

		/// <summary>
		/// Appends to the first node matching an absolute XPath in the output document and returns
		/// the new text node. An empty string still creates a text node, so the element is saved
		/// with separate start and end tags.
		/// </summary>
		static XmlNode _appendNATP(string xpath, string name, string text)
		{
			XmlNode node = xml.DocumentElement.SelectSingleNode(xpath);
			return node.AppendChild(xml.CreateElement(name)).AppendChild(xml.CreateTextNode(text));
		}

		static XmlNode _appendNATP(string xpath, string name, int num)
		{
			return _appendNATP(xpath, name, num.ToString());
		}
		static XmlNode _appendNATP(string xpath, string name, DateTime date)
		{
			return _appendNATP(xpath, name, Epoch(date).ToString());
		}
		static XmlNode _appendNATP(string xpath, string name, bool b)
		{
			return _appendNATP(xpath, name, BoolToInt(b));
		}
		/// <summary>
		/// Returns the new element so callers can fill it; the XPath must already match a node.
		/// </summary>
		static XmlNode _appendNP(string xpath, string name)
		{
			XmlNode node = xml.DocumentElement.SelectSingleNode(xpath);
			return node.AppendChild(xml.CreateElement(name));
		}

		/// <summary>
		/// Adds a section under SECTIONS and returns its MODS element. It also sets the header's
		/// NUMSECTIONS to this section's number, so after sections 0, 1 and 2 it reads "2".
		/// </summary>
		static XmlNode _appendSECTION(int sectionid, int number, string summary, bool visible)
		{
			XmlNode SECTIONSnode = xml.DocumentElement.SelectSingleNode(SECTIONS);
			XmlNode newSECTIONnode = _appendN(SECTIONSnode, "SECTION");
			_appendNAT(newSECTIONnode, "ID", sectionid);
			_appendNAT(newSECTIONnode, "NUMBER", number);
			// Both branches make the same call; an empty summary gives an empty SUMMARY element
			// through _appendNAT.
			if (summary == "")
			{
				_appendNAT(newSECTIONnode, "SUMMARY", "");
			}
			else
			{
				_appendNAT(newSECTIONnode, "SUMMARY", summary);
			}
			_appendNAT(newSECTIONnode, "VISIBLE", BoolToInt(visible));

			// ReSharper disable PossibleNullReferenceException
			xml.DocumentElement.SelectSingleNode("/MOODLE_BACKUP/COURSE/HEADER/NUMSECTIONS").InnerText = number.ToString();
			return _appendN(newSECTIONnode, "MODS");
		}

		static XmlNode _appendT(XmlNode node, string text)
		{
			return node.AppendChild(node.OwnerDocument.CreateTextNode(text));
		}
		
		/// <summary>
		/// With stampguid "xyyz" and stamp 0 this returns "_xyyz+0_" and leaves stamp at 1; the
		/// leading char joined to a string gives string concatenation.
		/// </summary>
		static string _getStamp()
		{
			return '_' + stampguid + '+' + (stamp++) + '_';
		}

		/// <summary>
		/// Adds a DETAILS MOD entry for a module type only when the XPath finds none, so each type
		/// is listed once however many instances it has.
		/// </summary>
		static void CheckModule(string XPath, string Name)
		{
			if (xml.DocumentElement.SelectSingleNode(XPath) == null)
			{
				_appendMOD(Name, true, false);
			}
		}
	}
}
