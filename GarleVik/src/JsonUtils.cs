using System;
using GarleVik.KiotaModels.Models;
using GarleVik.Utils;
using Newtonsoft.Json;

namespace GarleVik;

/// <summary>
/// Caches one object as JSON in Public\PelvatorCache\Network\Network.json on the users' volume.
/// </summary>
public class JsonUtils
{
    private static string pelvatorCachePath;
    public static void SimpleWrite(Object obj)
    {
        if (pelvatorCachePath == null) setPath();
        var json = JsonConvert.SerializeObject(obj);
        File.WriteAllText(pelvatorCachePath, json);
    }
    
    public static T GetJsonObject<T>() where T : new()
    {
        if (pelvatorCachePath == null) setPath();
        if (!File.Exists(pelvatorCachePath))
        {
            return new T();
        }
        // Returns null if the file holds the JSON literal "null".
        return JsonConvert.DeserializeObject<T>(File.ReadAllText(pelvatorCachePath));
    }

    static void setPath()
    {
        // Creates the directory before the file path is set, so the first write does not fail on a
        // missing folder.
        var networkCacheFolder = Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(), "Public\\PelvatorCache\\Network\\");
        if (!Directory.Exists(networkCacheFolder)) Directory.CreateDirectory(networkCacheFolder);  
        pelvatorCachePath = Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(), "Public\\PelvatorCache\\Network\\Network.json");
    }

    public static void DeleteIfExist()
    {
        try
        {
            if (File.Exists(Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(), "Public\\PelvatorCache\\Network\\Network.json")))
            {
                File.Delete(Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(), "Public\\PelvatorCache\\Network\\Network.json"));
            }
        }
        catch (Exception)
        {
        }

    }
}




public class PelvatorWebProxy
{
    public String Ip;
    public int Port;
}
