/*
 * Holds a file path as three parts (directory, name and extension), which XmlSerializer stores as
 * separate attributes. FullPathAndName splits a full path into those parts and raises both change
 * events. The other setters each change their own parts and raise no event.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Shared.File
{
    public sealed class Filename
    {
        private string path = null;
        private string filename = null;
        private string extension = null;


        public Filename() { }
        public Filename(string fullPathAndName)
        {
            FullPathAndName = fullPathAndName;
        }
        [XmlIgnore]
        public string FullPathAndName
        {
            get
            {
                // EnsurePath adds a separator only to a non-empty directory, so a bare "file.txt"
                // comes back unchanged, while "dir" with "file.tar.gz" gives "dir/file.tar.gz".
                string correctPath = FileUtility.EnsurePath(path);

                return correctPath + FilenameWithExtension;
            }

            set
            {
                // Only the last dot starts the extension: "dir/file.tar.gz" gives ".gz",
                // "file.tar" and "dir".
                extension = System.IO.Path.GetExtension(value);
                filename = System.IO.Path.GetFileNameWithoutExtension(value);

                path = System.IO.Path.GetDirectoryName(value);

                if (null != this.FullPathAndNameChanged)
                    FullPathAndNameChanged(this, EventArgs.Empty);

                if (null != FilenameWithExtensionChanged)
                    FilenameWithExtensionChanged(this, EventArgs.Empty);

            }
        }
        [XmlAttribute("Path")]
        public string Path
        {
            get { return this.path; }
            set
            {
                // Resolved against the current directory, so a relative value is stored as an
                // absolute path.
                this.path = System.IO.Path.GetFullPath(value);
            }
        }
        [XmlAttribute("Filename")]
        public string FilenameWithoutExtension
        {
            get { return filename; }
            // Any extension in the value is dropped rather than stored.
            set { filename = System.IO.Path.GetFileNameWithoutExtension(value); }
        }
        [XmlIgnore]
        public string FilenameWithExtension
        {
            get { return filename + extension; }
            set
            {
                filename = System.IO.Path.GetFileNameWithoutExtension(value);
                extension = System.IO.Path.GetExtension(value);
            }
        }
        [XmlAttribute("Extension")]
        public string Extension
        {
            get { return this.extension; }
            // Stored as given, so it should carry the leading dot that GetExtension produces
            // elsewhere.
            set{ extension = value;}
        }
        public event EventHandler FullPathAndNameChanged;
        public event EventHandler FilenameWithExtensionChanged;
    } // class Filename
}
