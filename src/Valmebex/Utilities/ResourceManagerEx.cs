/*
 * Extends ResourceManager so strings come back with backslash escapes turned into characters, and
 * adds static lookups of images and icons embedded in an assembly's manifest by matching an id
 * against resource names.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.IO;

namespace Valmebex.Utilities
{
	public class ResourceManagerEx : ResourceManager
	{
		public ResourceManagerEx(Type resourceSource) : base(resourceSource)
		{
		}

		public ResourceManagerEx(string baseName) : base(baseName, System.Reflection.Assembly.GetCallingAssembly())
		{
		}

		public ResourceManagerEx(string baseName, Assembly assembly) : base(baseName, assembly)
		{

		}

		public override string GetString(string name, CultureInfo culture)
		{
			try
			{
				// Any exception, including a missing name whose null result fails in the
				// conversion, yields an empty string instead.
				return StringUtilities.ConvertLiteralToRegular(base.GetString(name, culture));
			}
			catch
			{
			}
			return "";
		}

		public static Bitmap GetImage(string id)
		{
			Assembly assembly = Assembly.GetCallingAssembly();
			return GetImage(id, assembly, true);
		}

		public static Bitmap GetImage( string id, bool transparent)
		{
			Assembly assembly = Assembly.GetCallingAssembly();
			return GetImage(id, assembly, transparent);
		}

		public static Bitmap GetImage(string id, Assembly target, bool MakeTransparent)
		{
			foreach (string name in target.GetManifestResourceNames())
			{
				string ext = Path.GetExtension(name).ToLower();
				if ((ext == ".bmp") || (ext == ".gif") || (ext == ".jpg") || (ext == ".jpeg") || (ext == ".png") || (ext == ".ico"))
				{
					// Only the last dotted segment before the extension is searched:
					// "App.Images.Open.png" gives ".Open", which the ids "Open" and "Op" both
					// match; the first match in manifest order wins.
					string basename = name.Substring(0, name.Length - ext.Length);
					string part = "";
					for (int i = basename.Length - 1; i > 0; i--)
					{
						if (basename[i] == '.')
						{
							part = basename.Substring(i);
							break;
						}
					}
					if (part.IndexOf(id) != -1)
					{
                        Bitmap b = (Bitmap)Bitmap.FromStream(target.GetManifestResourceStream(name));
                        if (ext != ".ico")
						{
							if (MakeTransparent)
							{
								// The color at pixel (1, 1) becomes transparent; icons are
								// returned as loaded.
								b.MakeTransparent(b.GetPixel(1, 1));
							}
						}
						
						return b;
					}
				}
			}
			return null;
		}

		public static Icon GetIcon(string id, Assembly target)
		{
			foreach (string name in target.GetManifestResourceNames())
			{
				string ext = Path.GetExtension(name).ToLower();
				if (ext == ".ico")
				{
					// Unlike GetImage, the id may match anywhere in the full resource name.
					if (name.IndexOf(id) != -1)
					{
						return new Icon(target.GetManifestResourceStream(name));
					}
				}
			}
			return null;
		}
	}
}
