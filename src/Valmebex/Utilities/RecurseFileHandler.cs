/*
 * Declares a callback taking a file and caller data, returning a FileInfo.
 */
using System.IO;

namespace Valmebex.Utilities
{
	public delegate FileInfo RecurseFileHandler(FileInfo objFileInfo, object objData);
}
