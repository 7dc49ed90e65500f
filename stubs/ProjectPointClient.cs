// Stand-in for PROJECTPOINTCLIENTLib, the document service's COM client, which can't be had here.
// It serves sites from folders on this machine. The environment variable BZLOCATION_SITES names
// the root (unset: the sample in sites/ beside this assembly); the URL https://host/site/path picks
// the folder <root>/<host>/<site>/path. A site's .users file holds one "user:password" line per
// user; a folder's .type file holds its type name (none: a folder); a plain file is a document.
// Files and folders whose names start with '.' are not resources. Failures throw COMException,
// as the client does.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

namespace PROJECTPOINTCLIENTLib
{
	/// <summary>
	/// Names that stand for the same kind share one value.
	/// </summary>
	public enum PPResourceType
	{
		PPRESOURCETYPE_SITE = 1,
		ppResTypeGlobal = 1,
		PPRESOURCETYPE_PROJECT = 2,
		ppResTypeProject = 2,
		PPRESOURCETYPE_FOLDER = 3,
		PPRESOURCE_TYPE_FOLDER = 3,
		PPRT_FOLDER = 3,
		PPRESOURCETYPE_DOCUMENTSET = 4,
		ppResTypeDrawingSet = 4,
		PPRESOURCETYPE_DOCUMENT = 5,
		PPRESOURCETYPE_RECORDSET = 6,
		PPRESOURCETYPE_WORKINGSET = 7,
		ppResTypeDrawingSets = 8,
		PPRT_TOPIC = 9,
		PPRT_VIEW = 10,
		PPRT_URL = 11
	}

	public interface IPPResource
	{
		PPResourceType Type { get; }
	}

	public interface IPPSession
	{
		void LogIn(string user, string password, string url);
		IPPResource GetResource(string location);
	}

	public interface IPPScripting2
	{
		string GetFolderContentsList(string url, string user, string password);
	}

	public class PPSessionClass : IPPSession
	{
		private string _site;

		public void LogIn(string user, string password, string url)
		{
			string path;
			_site = null;
			_site = Sites.Open(url, user, password, out path);
		}

		/// <summary>
		/// location is a path inside the logged-in site, with '/' or '\' separators.
		/// </summary>
		public IPPResource GetResource(string location)
		{
			if (_site == null)
				throw Sites.Fail("Not logged in");
			return new PPResource(Sites.TypeOf(Sites.TypeName(_site, Sites.Resolve(_site, location))));
		}
	}

	/// <summary>
	/// The client's creatable session.
	/// </summary>
	public class PPSession : PPSessionClass
	{
	}

	public class PPScripting2Class : IPPScripting2
	{
		/// <summary>
		/// Lists a folder's children as &lt;resources&gt;&lt;resource name="" type=""/&gt;...
		/// </summary>
		public string GetFolderContentsList(string url, string user, string password)
		{
			string path;
			string site = Sites.Open(url, user, password, out path);
			string folder = Sites.Resolve(site, path);
			if (!Directory.Exists(folder))
				throw Sites.Fail("Not a folder: " + url);

			string[] entries = Directory.GetFileSystemEntries(folder);
			Array.Sort(entries, StringComparer.OrdinalIgnoreCase);
			StringBuilder sb = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;
			using (XmlWriter writer = XmlWriter.Create(sb, settings))
			{
				writer.WriteStartElement("resources");
				foreach (string entry in entries)
				{
					string name = Path.GetFileName(entry);
					if (name.StartsWith("."))
						continue;
					writer.WriteStartElement("resource");
					writer.WriteAttributeString("name", name);
					writer.WriteAttributeString("type", Sites.TypeName(site, entry));
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			return sb.ToString();
		}
	}

	internal class PPResource : IPPResource
	{
		private PPResourceType _type;

		public PPResource(PPResourceType type)
		{
			_type = type;
		}

		public PPResourceType Type
		{
			get { return _type; }
		}
	}

	internal static class Sites
	{
		private static string Root
		{
			get
			{
				string root = Environment.GetEnvironmentVariable("BZLOCATION_SITES");
				if (string.IsNullOrEmpty(root))
					root = Path.Combine(Path.GetDirectoryName(typeof(Sites).Assembly.Location), "sites");
				return root;
			}
		}

		/// <summary>
		/// Checks the user's password and returns the site folder; path is the rest of the URL.
		/// </summary>
		public static string Open(string url, string user, string password, out string path)
		{
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
				throw Fail("Not a site URL: " + url);
			string[] segments = Uri.UnescapeDataString(uri.AbsolutePath).Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			string site = segments.Length > 0 ? Path.GetFullPath(Path.Combine(Root, uri.Host, segments[0])) : "";
			if (!Directory.Exists(site))
				throw Fail("Unknown site: " + url);

			string users = Path.Combine(site, ".users");
			bool bValid = false;
			if (File.Exists(users))
			{
				foreach (string line in File.ReadAllLines(users))
				{
					string[] entry = line.Split(new char[] { ':' }, 2);
					if (entry.Length == 2 && string.Compare(entry[0], user, true) == 0 && entry[1] == password)
						bValid = true;
				}
			}
			if (!bValid)
				throw Fail("Wrong user name or password for " + url);

			path = string.Join("/", segments, 1, segments.Length - 1);
			return site;
		}

		/// <summary>
		/// The existing file or folder at path inside the site.
		/// </summary>
		public static string Resolve(string site, string path)
		{
			string full = Path.GetFullPath(Path.Combine(site, path.Replace('\\', '/').Trim('/')));
			bool bInside = full == site || full.StartsWith(site + Path.DirectorySeparatorChar);
			if (!bInside || !(File.Exists(full) || Directory.Exists(full)))
				throw Fail("Not found: " + path);
			return full;
		}

		public static string TypeName(string site, string full)
		{
			if (File.Exists(full))
				return "buzzsaw.objects.document";
			if (full == site)
				return "buzzsaw.objects.site";
			string marker = Path.Combine(full, ".type");
			return File.Exists(marker) ? File.ReadAllText(marker).Trim() : "buzzsaw.objects.folder";
		}

		public static PPResourceType TypeOf(string typeName)
		{
			switch (typeName.ToLower())
			{
				case "buzzsaw.objects.site": return PPResourceType.PPRESOURCETYPE_SITE;
				case "buzzsaw.objects.project": return PPResourceType.PPRESOURCETYPE_PROJECT;
				case "buzzsaw.objects.folder": return PPResourceType.PPRESOURCETYPE_FOLDER;
				case "buzzsaw.objects.formlog": return PPResourceType.PPRESOURCETYPE_FOLDER;
				case "buzzsaw.objects.documentset": return PPResourceType.PPRESOURCETYPE_DOCUMENTSET;
				case "buzzsaw.objects.recordset": return PPResourceType.PPRESOURCETYPE_RECORDSET;
				case "buzzsaw.objects.workingset": return PPResourceType.PPRESOURCETYPE_WORKINGSET;
				default: return PPResourceType.PPRESOURCETYPE_DOCUMENT;
			}
		}

		public static COMException Fail(string message)
		{
			return new COMException(message, unchecked((int)0x80004005));
		}
	}
}
