/*
 * Keeps a list of locked-item entries that survives scene loads and is stored as JSON text under
 * Application.persistentDataPath. Start picks the file path (ending in .txt on desktop) and loads
 * it. addObjectAsUnlocked appends entries in memory only, and SaveGameData writes the whole array
 * back. checkIsLocked looks entries up by scene and sprite name.
 */
using UnityEngine;
using System;
using System.IO;

public class DataController : MonoBehaviour
{
	private LockedItemsDataCollection.ArrayEntry[] loadedData;

    private string gameDataFileName = "/data.json";
    private string gameDataProjectFilePath = "/StramingAssets/data.json";

    void Start()
	{
        
        DontDestroyOnLoad (gameObject);

        if (SystemInfo.deviceType == DeviceType.Desktop) {
            gameDataProjectFilePath = "/StramingAssets/data.txt";
        }

        // An empty array keeps lookups and appends working when no file exists.
        loadedData = new LockedItemsDataCollection.ArrayEntry[0];

        LoadGameData();

	}

    private void LoadGameData()
    {
        string filePath = Application.persistentDataPath + gameDataProjectFilePath;

        Debug.Log("filePath1: "+filePath);

        // A missing file only logs an error and leaves the data empty.
        if (File.Exists(filePath)) {

            string checkVal = File.ReadAllText(filePath);

            Debug.Log("checkJson Load : "+checkVal);

            loadedData = JsonHelper.FromJson<LockedItemsDataCollection.ArrayEntry>(checkVal);

            foreach (LockedItemsDataCollection.ArrayEntry tempData in loadedData)
            {
                UnityEngine.Debug.Log("Check data: " + tempData.sceneName);
            }

        }
        else
        {
            UnityEngine.Debug.LogError("Cannot load game data!");
        }
    }

    public void SaveGameData()
    {

        string checkVal = JsonHelper.ToJson<LockedItemsDataCollection.ArrayEntry>(loadedData, false);

        Debug.Log("checkJson: "+checkVal);

        string filePath = Application.persistentDataPath + gameDataProjectFilePath;

        // The folder is created first because File.WriteAllText does not create directories.
        if (!Directory.Exists (Application.persistentDataPath + "/StramingAssets/")) {
        
            Directory.CreateDirectory (Application.persistentDataPath + "/StramingAssets/");
        }

        File.WriteAllText (filePath, checkVal);

        Debug.Log ("filePath: " + filePath);

     
    }

    public void addObjectAsUnlocked(LockedItemsDataCollection.ArrayEntry item){

        // Copies into a list, appends, and builds a new array. Entries with the same scene and
        // sprite are all kept.
        var tmpList = new System.Collections.Generic.List<LockedItemsDataCollection.ArrayEntry>();
        foreach (var value in loadedData)
        {
            tmpList.Add(value);
        }
        tmpList.Add(item);
        loadedData = tmpList.ToArray();
    }

    public bool checkIsLocked(string sceneName, string spriteName){

        // The first entry matching both names decides. A pair with no entry counts as locked.
        foreach (var value in loadedData)
        {
            if (value.sceneName.Equals (sceneName) && value.spriteName.Equals (spriteName)) {
                if (value.locked)
                    return true;
                else
                    return false;
            }
        }
        return true;
    }

}
