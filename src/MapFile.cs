/*
 * Holds one level's data and moves it to and from a binary .bytes file per world and level. That
 * data is tile and object placements, waves, wave-generation settings, starting money, and camera
 * and light placement. Editor code fills the lists through AddTile and AddGameObject, and Save
 * then serializes the whole object with BinaryFormatter under the Resources/Levels folder. Load
 * reads that file directly in the editor and through Resources in a built player, then
 * _ProcessLoadedFile copies the result into this instance and repairs missing lists. The lazy
 * getters supply values for null camera, light and settings fields, and SetCameraPosition and
 * SetLightPosition apply those values to the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;

[System.Serializable]
public class MapFile
{
    /// <summary>
    /// These defaults only last until _ProcessLoadedFile overwrites them with the values from the
    /// loaded file.
    /// </summary>
    public int mapSizeX = 38;
    public int mapSizeZ = 14;
    /// <summary>
    /// Tile placements keyed by a one-character tile code; this is a list rather than a dictionary,
    /// so the same code can appear any number of times.
    /// </summary>
    public List<KeyValuePair<char, ObjectState>> tiles;
    public List<KeyValuePair<string, ObjectState>> gameObjectsNew = new List<KeyValuePair<string, ObjectState>>();
    /// <summary>
    /// Char-keyed object list. On load, when gameObjectsNew is null or empty, each entry here is
    /// copied into gameObjectsNew with its key turned into a one-character string.
    /// </summary>
    public List<KeyValuePair<char, ObjectState>> gameObjects;
    public List<Wave> waves = new List<Wave>();
    public float lightIntensity = 0.9f;

    public WaveGenerationSettings waveGenerationSettings;
    public float startingMoney = 100;
    public Position cameraPosition = new Position(6.75f, 8.55f, 1.75f);
    public Position cameraRotation = new Position(80f, 0f, 0f);
    public Position lightPosition = new Position(0, 3f, 0f);
    public Position lightRotation = new Position(50, -30f, 0f);

    public MapFile()
    {
        this.tiles = new List<KeyValuePair<char, ObjectState>>();
        this.gameObjectsNew = new List<KeyValuePair<string, ObjectState>>();
        this.gameObjects = new List<KeyValuePair<char, ObjectState>>();
        this.waves = new List<Wave>();
    }

    public void SetWaveGenerationSettings(WaveGenerationSettings settings)
    {
        waveGenerationSettings = settings;
    }

    public WaveGenerationSettings GetWaveGenerationSettings()
    {
        // Creates default settings on first access when the field is null, so callers never
        // receive null. _ProcessLoadedFile also reads the loaded file's settings through this
        // getter.
        if (waveGenerationSettings == null)
        {
            waveGenerationSettings = new WaveGenerationSettings();
        }

        return waveGenerationSettings;
    }

    public void SetCameraPosition()
    {
        // Rotation is stored as Euler angles in degrees, so (80, 0, 0) tilts the camera 80 degrees
        // about X.
        Constant.GetMainCamera().transform.position = GetCameraPosition().ConvertToVector();
        Constant.GetMainCamera().transform.rotation = Quaternion.Euler(GetCameraRotation().ConvertToVector());
    }

    public void SetLightPosition()
    {
        // The light is looked up by its exact object name; if the scene has no such object, the
        // method returns and applies nothing.
        GameObject lightGameObject = GameObject.Find("Directional light");
        if (lightGameObject == null) return;
        Light lightComponent = lightGameObject.GetComponent<UnityEngine.Light>();
        lightComponent.intensity = lightIntensity;
        lightComponent.gameObject.transform.position = GetLightPosition().ConvertToVector();
        lightComponent.gameObject.transform.rotation = Quaternion.Euler(GetLightRotation().ConvertToVector());
    }

    public Position GetCameraPosition()
    {
        // Falls back to the same value as the field initializer.
        if (cameraPosition == null)
        {
            cameraPosition = new Position(6.75f, 8.55f, 1.75f);
        }
        return cameraPosition;
    }

    public Position GetCameraRotation()
    {
        if (cameraRotation == null)
        {
            cameraRotation = new Position(80f, 0f, 0f);
        }
        return cameraRotation;
    }

    public Position GetLightPosition()
    {
        // This fallback differs from the initializer (0, 3, 0): a null field yields (4.74, 1.76,
        // -7.97).
        if (lightPosition == null)
        {
            lightPosition = new Position(4.74f, 1.76f, -7.97f);
        }
        return lightPosition;
    }

    public Position GetLightRotation()
    {
        // The fallback here is (0, 0, 0), not the initializer's (50, -30, 0).
        if (lightRotation == null)
        {
            lightRotation = new Position(0f, 0f, 0f);
        }

        return lightRotation;
    }

    /// <summary>
    /// Replaces the three placement lists with fresh empty instances, so lists handed out earlier
    /// by the getters keep their old contents. Waves, settings, size, money and camera and light
    /// values are left as they are.
    /// </summary>
    public void ClearMap()
    {
        tiles = new List<KeyValuePair<char, ObjectState>>();
        gameObjectsNew = new List<KeyValuePair<string, ObjectState>>();
        gameObjects = new List<KeyValuePair<char, ObjectState>>();
    }

    /// <summary>
    /// Returns the live list, not a copy, so any change the caller makes is written by the next
    /// Save.
    /// </summary>
    public List<KeyValuePair<char, ObjectState>> GetTilesList()
    {
        return tiles;
    }

    public List<KeyValuePair<string, ObjectState>> GetGameObjectsList()
    {
        return gameObjectsNew;
    }


    /// <summary>
    /// Stores a snapshot of the transform through ObjectState, not a reference to it, so later
    /// moves of the object are not recorded.
    /// </summary>
    public void AddTile(char tileCode, Transform transform, bool isOutOfBounds)
    {
        ObjectState objectState = new ObjectState(transform, isOutOfBounds);
        tiles.Add(new KeyValuePair<char, ObjectState>(tileCode, objectState));
    }

    public void AddGameObject(string gameObjectCode, Transform transform)
    {
        ObjectState objectState = new ObjectState(transform);
        gameObjectsNew.Add(new KeyValuePair<string, ObjectState>(gameObjectCode, objectState));
    }

    public void AddGameObject(string gameObjectCode, ObjectState objectState)
    {
        gameObjectsNew.Add(new KeyValuePair<string, ObjectState>(gameObjectCode, objectState));
    }

    /// <summary>
    /// Platform directory separator, used to build the absolute save path.
    /// </summary>
    public static char DS = Path.DirectorySeparatorChar;
    /// <summary>
    /// Builds the absolute editor path and creates the world folder first, so File.Create in Save
    /// does not fail on a missing directory. For example, world 2 and level 5 give
    /// dataPath/Resources/Levels/2/5.bytes.
    /// </summary>
    static string GetPath(int world, int level)
    {
        string destination = Application.dataPath + DS + "Resources" + DS + "Levels" + DS + world + DS; ;
      
        if (!File.Exists(destination))
        {
            Directory.CreateDirectory(destination);
        }

        return destination + level + ".bytes";
    }

    /// <summary>
    /// Resources-relative path without an extension, as Resources.Load expects. World 2 and level 5
    /// give "Levels/2/5", the same asset that GetPath writes.
    /// </summary>
    static string GetPathResources(int world, int level)
    {
        return "Levels/" + world + "/" + level;
    }

    static MapFile _LoadUsingFileStream(int world, int level)
    {
       
        BinaryFormatter bf = new BinaryFormatter();
        // A missing file gives null, and Load then leaves this instance unchanged.
        if(!File.Exists(GetPath(world, level)))
        {
            return null;
        }

        using FileStream file = File.Open(GetPath(world, level), FileMode.Open);

        MapFile mapFile = (MapFile)bf.Deserialize(file);
        file.Close();
        return mapFile;
    }

    static MapFile _LoadUsingResources(int world, int level)
    {
        // The .bytes file is loaded as a TextAsset, and its raw bytes are deserialized from a
        // memory stream.
        TextAsset bindata = (TextAsset)Resources.Load(GetPathResources(world, level), typeof(TextAsset));
        Stream stream = new MemoryStream(bindata.bytes);
        BinaryFormatter bf = new BinaryFormatter();
        MapFile mapFile = (MapFile)bf.Deserialize(stream);
        return mapFile;
    }

    public void Load(int world, int level)
    {
        // The editor reads the file under the Assets folder directly, while a built player reads
        // the same asset through Resources.
        MapFile mapFile = Application.isEditor ? _LoadUsingFileStream(world, level) : _LoadUsingResources(world, level);
        if (mapFile != null)
            _ProcessLoadedFile(mapFile);
    }

    /// <summary>
    /// Returns a separate deserialized instance and leaves any existing MapFile untouched. In the
    /// editor the result is null when the file is missing.
    /// </summary>
    public static MapFile GetMapFile(int world, int level)
    {
        return Application.isEditor ? _LoadUsingFileStream(world, level) : _LoadUsingResources(world, level);

    }

    /// <summary>
    /// Copies the loaded values into this instance, then repairs the placement lists so callers can
    /// iterate over them without null checks.
    /// </summary>
    private void _ProcessLoadedFile(MapFile loadedMapFile)
    {
        tiles = loadedMapFile.tiles;
        gameObjects = loadedMapFile.gameObjects;
        gameObjectsNew = loadedMapFile.gameObjectsNew;
        mapSizeZ = loadedMapFile.mapSizeZ;
        mapSizeX = loadedMapFile.mapSizeX;
        startingMoney = loadedMapFile.startingMoney;
        cameraPosition = loadedMapFile.cameraPosition;
        cameraRotation = loadedMapFile.cameraRotation;
        lightPosition = loadedMapFile.lightPosition;
        lightRotation = loadedMapFile.lightRotation;
        lightIntensity = loadedMapFile.lightIntensity;
        waveGenerationSettings = loadedMapFile.GetWaveGenerationSettings();


        // Conversion step: when the string-keyed list is null or empty, it is rebuilt from the
        // char-keyed list, so key 'T' becomes "T". The same ObjectState instances are shared, not
        // copied.
        if (loadedMapFile.gameObjectsNew == null || loadedMapFile.gameObjectsNew.Count == 0)
        {
            gameObjectsNew = new List<KeyValuePair<string, ObjectState>>();

            foreach (KeyValuePair<char, ObjectState> combo in gameObjects)
            {
                AddGameObject(combo.Key.ToString(), combo.Value);
            }
        }

        if (tiles == null)
        {
            tiles = new List<KeyValuePair<char, ObjectState>>();
        }

        if (gameObjectsNew == null)
        {
            gameObjectsNew = new List<KeyValuePair<string, ObjectState>>();
        }
    }

    /// <summary>
    /// Serializes this whole object, including waves and settings, to the editor path. With
    /// overwrite false, an existing file is left untouched and the method returns without any
    /// signal.
    /// </summary>
    public void Save(int world, int level, bool overwrite)
    {
        string path = GetPath(world, level);

        if (File.Exists(path) && !overwrite)
        {
            return;
        }

        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(path);
        bf.Serialize(file, this);
        file.Close();
    }

    /// <summary>
    /// Never overwrites an existing level file.
    /// </summary>
    public void Save(int world, int level)
    {
        Save(world, level, false);
    }
}
