using System;
using Ionic.Zip;
using System.IO;

namespace ObveTro.NET.Classes
{
  
    /// <summary>
    /// Auxiliary class to store the type of file reference in the zip package.
    /// </summary>
    public class DirEntry
    {
        /// <summary>
        /// Add a file name for the zip package.
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// Adds de directory where the file is.
        /// </summary>
        public string Directory { get; set; }

        /// <summary>
        /// The compression method applied.
        /// </summary>
        public string CompressionMethod { get; set; }

        /// <summary>
        /// If the file is a directory or not.
        /// </summary>
        public bool IsDirectory { get; set; }

        /// <summary>
        /// The uncompressed file size inside the package.
        /// </summary>
        public Int64 UncompressedSize { get; set; }

        /// <summary>
        /// The compressed file size inside the package.
        /// </summary>
        public Int64 CompressedSize { get; set; }
      /// <summary>
      /// Emtpy constructor of the DirEntry.
      /// </summary>
        public DirEntry()
        {
            this.FileName = "";
            this.Directory = "";
            this.CompressionMethod = "";
            this.CompressedSize = 0;
            this.IsDirectory = false;
            this.UncompressedSize = 0;
        }
        /// <summary>
        /// Create a directory entry from file or directory for the zip package.
        /// </summary>
        /// <param name="zip">The path to the file.</param>
        /// <param name="IsDirectory">True if its a directory, false if its a file.</param>
        public DirEntry(string zip, bool IsDirectory)
        {
            if (IsDirectory)
            {
                // For a folder, FileName stays null rather than "", and both sizes stay 0 since
                // only a path is known.
                this.Directory = zip;
                // Spelled "Directory" here but "directory" by the ZipEntry constructor, so
                // matching the two needs a case-insensitive comparison.
                this.CompressionMethod = "Directory";
            }
            else
            {
                this.FileName = Path.GetFileName(zip);
                this.Directory = Path.GetDirectoryName(zip);
            }

            this.IsDirectory = IsDirectory;
        }

        /// <summary>
        /// Create a directory entry from the class ZipEntry.
        /// </summary>
        /// <param name="zip">THe zip entry to be added.</param>
        public DirEntry(ZipEntry zip)
        {
            // Zip names use '/' and Path splits on it too, so "img/logo.png" gives FileName
            // "logo.png" and Directory "img", while a folder entry "img/" gives FileName "" and
            // Directory "img".
            this.FileName = Path.GetFileName(zip.FileName);
            this.Directory = Path.GetDirectoryName(zip.FileName);

            // Folder entries are stored with method None, so IsDirectory is checked before
            // labelling a None entry as "stored".
            switch (zip.CompressionMethod)
            {
                case Ionic.Zip.CompressionMethod.None:
                    if (zip.IsDirectory)
                    {
                        this.CompressionMethod = "directory";
                    }
                    else
                    {
                        this.CompressionMethod = "stored";
                    }
                    break;
                case Ionic.Zip.CompressionMethod.Deflate:
                    this.CompressionMethod = "deflated";
                    break;
                // Any other method, BZip2 included, ends up as "unknown".
                default:
                    this.CompressionMethod = "unknown";
                    break;
            }

            this.IsDirectory = zip.IsDirectory;
            this.UncompressedSize = zip.UncompressedSize;
            this.CompressedSize = zip.CompressedSize;
        }
    }
}
