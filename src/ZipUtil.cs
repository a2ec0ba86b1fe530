/*
 * Wraps System.IO.Compression: Unzip extracts an archive into a folder, overwriting existing
 * files, and Zip builds a new archive from files.
 */
using System.IO;
using System.IO.Compression;

public class ZipUtil
{
    public static void Unzip(string zipFilePath, string location)
    {
        ZipFile.ExtractToDirectory(zipFilePath, location, true);
    }
    public static void Zip(string zipFileName, params string[] files)
    {
        using (var archive = new ZipArchive(File.Create(zipFileName), ZipArchiveMode.Create))
        {
            // Entries are named by file name only, so inputs from different folders that share a
            // name collide.
            foreach (string file in files)
                archive.CreateEntryFromFile(file, Path.GetFileName(file));
        }
    }
}
