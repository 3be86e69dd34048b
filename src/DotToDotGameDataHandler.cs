/*
 * Reads and writes the dot-to-dot picture lists, keyed by realm, through SerializationResources,
 * reading from LoadPath and writing to SavePath. Load returns null when the read gives nothing,
 * after writing an empty dictionary to SavePath; DotToDotGalleryManager treats that null as data
 * not set up.
 */
using System.Collections.Generic;
using UnityEngine;

//Loads and saves xml data for dot to dot game.
public static class DotToDotGameDataHandler
{
    #region DataFields
    //FilePath of the data.
    public static string LoadPath = "XML/DotToDotGameData";
    public static string SavePath = "XML/DotToDotGameData.xml";
    //active set of data
    public static DictionarySerializable<RealmID, List<ActivityPicture>> DotToDotGameData;
    #endregion
    /// <summary>
    /// Save the specified data.
    /// </summary>
    /// <param name="data">Data.</param>
    public static void Save(DictionarySerializable<RealmID, List<ActivityPicture>> data)
    {
        SerializationResources.WriteFileToXML(data, SavePath, typeof(DotToDotGameDataHandler));
    }
    /// <summary>
    /// Load this instance.
    /// </summary>
    public static DictionarySerializable<RealmID, List<ActivityPicture>> Load()
    {
        var dictionaryTypeSerialize = SerializationResources.ReadFileFromXML<DictionarySerializable < RealmID, List<ActivityPicture>>>(LoadPath);
        if (dictionaryTypeSerialize == null)
        {
            Debug.Log("File doesnt exist, creating...");
            // The empty dictionary is written but null is still returned, so callers must handle
            // null on this call.
            SerializationResources.WriteFileToXML(new DictionarySerializable<RealmID, List<ActivityPicture>>(), SavePath,typeof(DotToDotGameDataHandler));
            return null;
        }
        dictionaryTypeSerialize = SerializationResources.ReadFileFromXML<DictionarySerializable<RealmID, List<ActivityPicture>>>(LoadPath);
      
        return dictionaryTypeSerialize;
    }
}
