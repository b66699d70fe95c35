using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;

public static class SaveLoad 
{
    public static void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();//With this script we are going to be able to made serilize and deserilize operations.
        // File.Create overwrites any existing save at the same path that Load reads.
        FileStream file = File.Create(Application.persistentDataPath + "/savedGamesNew.gd");// you can call it anything you want
        bf.Serialize(file, Constant.playersProgress);
        file.Close();
    }

    public static PlayersProgress Load()
    {
        if (File.Exists(Application.persistentDataPath + "/savedGamesNew.gd"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = File.Open(Application.persistentDataPath + "/savedGamesNew.gd", FileMode.Open);
            // The cast throws if the file holds some other serialized type.
            PlayersProgress save = (PlayersProgress)bf.Deserialize(file);
            file.Close();

            return save;
        }
        // Null means no save file exists yet, so callers must handle it.
        return null;
    }
}
