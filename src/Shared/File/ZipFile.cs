/*
 * Compresses one file into a zip archive with a single entry, and extracts the first entry of an
 * archive back to a file. Both directions go through SharpZipLib streams in 8192-byte chunks.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Shared.File
{
    public class ZipFile
    {
        public static void Zip(string srcFullPath, string destFullPath)
        {
            FileStream inStream = new FileStream(srcFullPath, FileMode.Open, FileAccess.Read);
            FileStream outStream = new FileStream(destFullPath, FileMode.Create, FileAccess.Write);

            ZipOutputStream zipOutStream = new ZipOutputStream(outStream);
            byte[] buffer = new byte[8192];

            // The entry is named after the source file alone, without its directory.
            ZipEntry entry = new ZipEntry(System.IO.Path.GetFileName(srcFullPath));

            zipOutStream.PutNextEntry(entry);

            int readSize = 0;
            do
            {
                readSize = inStream.Read(buffer, 0, buffer.Length);
                // The last pass writes zero bytes after Read returns 0, which then ends the loop.
                zipOutStream.Write(buffer, 0, readSize);
            } while (0 < readSize);

            // The zip stream is closed first so its closing records are written before the file
            // stream closes.
            zipOutStream.Close();
            outStream.Close();

            inStream.Close();
        }

        public static void UnZip(string srcFullPath, string destFullPath)
        {
            FileStream fs = new FileStream(srcFullPath, FileMode.Open, FileAccess.Read);
            UnZip(fs, destFullPath);
            fs.Close();
        }

        public static void UnZip(Stream inStream, string destFullPath)
        {
            ZipInputStream zipInStream = new ZipInputStream(inStream);
            // Only this first entry is extracted, whatever its name, into destFullPath.
            ZipEntry entry = zipInStream.GetNextEntry();

            FileStream outStream = new FileStream(destFullPath, FileMode.Create, FileAccess.Write);

            int readSize;
            byte[] buffer = new byte[8192];
            do
            {
                readSize = zipInStream.Read(buffer, 0, buffer.Length);
                outStream.Write(buffer, 0, readSize);
            } while (0 < readSize);

            zipInStream.Close();
            outStream.Close();
        }
    }
}
