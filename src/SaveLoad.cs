/*
 * Stores and loads objects as binary-serialized files in a platform-dependent documents folder.
 * Reads, writes and deletes all append the file name to GetDocumentPath, so they share one
 * location. A read returns null both when the file is missing and when deserialization fails.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class SaveLoad
{
    private static bool useXML = false;

    public static string GetDocumentPath()
    {
        string path = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            // Every ".apk" in the path becomes "/Documents/"; a path without ".apk" is returned
            // unchanged.
            return Application.persistentDataPath.Replace(".apk", "/Documents/");
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // For example, "/x/App/Files" loses its last five characters to become "/x/App/", is
            // cut at its last slash, and yields "/x/App/Documents/".
            path = Application.persistentDataPath.Substring(0, Application.persistentDataPath.Length - 5);
            return path.Substring(0, path.LastIndexOf('/')) + "/Documents/";
        }

        if (Application.isEditor)
        {
            // In the editor and on other platforms the path stays empty, so file names resolve
            // against the working directory.
            path = string.Empty;
        }

        return path;
    }

    public static object ReadSaveFile(string filename, Type iFileType)
    {
        string fullPath = GetDocumentPath() + filename;
        if (!File.Exists(fullPath))
        {
            return null;
        }

        Stream stream = File.Open(fullPath, FileMode.Open, FileAccess.Read);
        BinaryFormatter formatter = new BinaryFormatter();
        object obj = null;
        try
        {
            obj = formatter.Deserialize(stream);
            LogSystem.Log("GH: Successed to serialize.");
        }
        catch (Exception e)
        {
            LogSystem.Log("GH:Failed to deserialize. Reason: " + e.Message);
        }
        finally
        {
            stream.Close();
        }

        return obj;
    }

    public static void WriteSaveFile(string filename, object obj, Type iFileType)
    {
        string fullPath = GetDocumentPath() + filename;
        MemoryStream ms = new MemoryStream();

        BinaryFormatter formatter = new BinaryFormatter();
        try
        {
            formatter.Serialize(ms, obj);
            // Serializing to memory first means a failed serialize leaves any existing file
            // untouched; only SerializationException is caught.
            File.WriteAllBytes(fullPath, ms.ToArray());
        }
        catch (SerializationException e)
        {
            LogSystem.LogError(e);
        }
        finally
        {
            ms.Close();
        }
    }

    public static void DeleteFile(string filename)
    {
        string fullPath = GetDocumentPath() + filename;
        if (File.Exists(fullPath))
        {
            File.Delete(fullPath);
        }
    }
}
