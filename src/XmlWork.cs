using System.IO;
using System.Xml.Serialization;

public class XmlWork
{
    public static bool CheckExist(string path)
    {
        return File.Exists(path);
    }

    /// <summary>
    /// Creates an empty file, and its folder when that is missing.
    /// </summary>
    public static void CreateFile(string path)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.Create(path).Close();
    }

    public static void Save<T>(string path, T data)
    {
        using (FileStream fs = new FileStream(path, FileMode.Create))
        {
            new XmlSerializer(typeof(T)).Serialize(fs, data);
        }
    }
}
