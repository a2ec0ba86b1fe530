public class ZipUtil
{
    public static void Unzip(string zipFilePath, string location)
    {
        
    }
    public static void Zip(string zipFileName, params string[] files)
    {
        
    }
}
