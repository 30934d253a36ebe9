/*
 * Stores and loads objects as JSON files under Unity's persistent data folder, using ".gd" as the
 * file extension. saveData, loadData and deleteData share one path rule: a "data" subfolder plus
 * the name and extension. These three methods write pretty-printed UTF-8 bytes and, when the file
 * or folder is missing, return default(T) or false instead of throwing. ReadContents and
 * SaveContents use streams and compact JSON in the folder root, so their files are separate from
 * those of the first three methods.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

public class DataSaver : MonoBehaviour
{
    void Awake()
    {
    }

    #region SaveLoad
    public static void saveData<T>(T dataToSave, string dataFileName)
    {
        string tempPath = Path.Combine(Application.persistentDataPath, "data");
        // Example: the name "player" gives <persistentDataPath>/data/player.gd; loadData and
        // deleteData build the same path, so the same name must be passed to each of them.
        tempPath = Path.Combine(tempPath, dataFileName + ".gd");

        // Convert To Json then to bytes
        string jsonData = JsonUtility.ToJson(dataToSave, true);
        byte[] jsonByte = Encoding.UTF8.GetBytes(jsonData);

        //Create Directory if it does not exist
        if (!Directory.Exists(Path.GetDirectoryName(tempPath)))
        {
            // CreateDirectory also creates missing parent folders; without this step WriteAllBytes
            // would throw on the first save.
            Directory.CreateDirectory(Path.GetDirectoryName(tempPath));
        }

        // Write errors are logged and swallowed, and the method returns normally either way.
        try
        {
            File.WriteAllBytes(tempPath, jsonByte);
            // The slash replacement changes only the logged text, not the path that was written.
            Debug.Log("Saved Data to: " + tempPath.Replace("/", "\\"));
        }
        catch (Exception e)
        {
            Debug.LogWarning("Failed To PlayerInfo Data to: " + tempPath.Replace("/", "\\"));
            Debug.LogWarning("Error: " + e.Message);
        }
    }

    public static T loadData<T>(string dataFileName)
    {
        string tempPath = Path.Combine(Application.persistentDataPath, "data");
        tempPath = Path.Combine(tempPath, dataFileName + ".gd");

        //Exit if Directory or File does not exist
        if (!Directory.Exists(Path.GetDirectoryName(tempPath)))
        {
            Debug.LogWarning("Directory does not exist");
            // default(T) is null for class types and a zero-filled value for structs.
            return default(T);
        }

        if (!File.Exists(tempPath))
        {
            Debug.Log("File does not exist");
            return default(T);
        }

        byte[] jsonByte = null;
        try
        {
            jsonByte = File.ReadAllBytes(tempPath);
            Debug.Log("Loaded Data from: " + tempPath.Replace("/", "\\"));
        }
        catch (Exception e)
        {
            Debug.LogWarning("Failed To Load Data from: " + tempPath.Replace("/", "\\"));
            Debug.LogWarning("Error: " + e.Message);
        }

        //Convert to json string
        string jsonData = Encoding.UTF8.GetString(jsonByte);

        //Convert to Object
        object resultValue = JsonUtility.FromJson<T>(jsonData);
        return (T)Convert.ChangeType(resultValue, typeof(T));
    }

    public static bool deleteData(string dataFileName)
    {
        // Stays false unless File.Delete completes without throwing.
        bool success = false;

        string tempPath = Path.Combine(Application.persistentDataPath, "data");
        tempPath = Path.Combine(tempPath, dataFileName + ".gd");

        //Exit if Directory or File does not exist
        if (!Directory.Exists(Path.GetDirectoryName(tempPath)))
        {
            Debug.LogWarning("Directory does not exist");
            return false;
        }

        if (!File.Exists(tempPath))
        {
            Debug.Log("File does not exist");
            return false;
        }

        try
        {
            File.Delete(tempPath);
            Debug.Log("Data deleted from: " + tempPath.Replace("/", "\\"));
            success = true;
        }
        catch (Exception e)
        {
            Debug.LogWarning("Failed To Delete Data: " + e.Message);
        }

        return success;
    }

    #endregion

    #region Contents

    public static T ReadContents<T>(string dataFileName)
    {
        T obj;
        string dataPath = Application.persistentDataPath;
        // This path has no "data" subfolder, so persistentDataPath/name.gd is a different file
        // from the one saveData writes under the same name.
        dataPath = Path.Combine(dataPath, dataFileName + ".gd");
        if (File.Exists(dataPath))
        {
            using (FileStream stream = new FileStream(dataPath, FileMode.Open))
            using (StreamReader reader = new StreamReader(stream))
            {
                obj = JsonUtility.FromJson<T>(reader.ReadToEnd());
            }
        }
        else
        {
            return default(T);
        }


        return obj;
    }

    public static void SaveContents<T>(T text, string dataFileName)
    {
        string dataPath = Application.persistentDataPath;
        dataPath = Path.Combine(dataPath, dataFileName + ".gd");

        // FileMode.Create replaces an existing file's contents. ToJson without the pretty flag
        // writes compact JSON, which ReadContents parses just the same.
        using (FileStream stream = new FileStream(dataPath, FileMode.Create))
        using (StreamWriter writer = new StreamWriter(stream))
        {
            writer.Write(JsonUtility.ToJson(text));
        }
    }

    #endregion
}
