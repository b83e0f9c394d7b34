/*
 * Holds high scores and settings in static fields and stores them as two binary files under
 * Application.persistentDataPath. saveScore.pcs holds an int list. settings.pcs holds a float
 * list, then a bool list, then the song index. Each list is written as an Int32 count followed by
 * its items, and Load reads them back in the same order, then copies the lists into the array
 * fields. CreateInitSave fills in defaults for a missing file, loads a file that exists, and then
 * writes both.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// Lists /list : used to save data, loading functions convert these to normal arrays

public static class SaveLoad {
    public static float savedMusicVolume;
    public static float savedSoundVolume;
    public static bool savedMusicToggle;
    public static bool savedSoundToggle;

    public static int[] savedHighScores;

    public static float[] savedSettings0;
    public static bool[] savedSettings1;

    public static int savedSettingsSong;

    /// <summary>
    /// Save writes these list fields. Load replaces them and refreshes the matching array fields.
    /// </summary>
    public static List<int> savedHighScoresList = new List<int>();

    public static List<float> savedSettingsList0 = new List<float>();
    public static List<bool> savedSettingsList1 = new List<bool>();

    // Upper bound for the number of entries read from a save file
    const int maxSavedEntries = 4096;

    // To call this script, you place this line of code first : 'SaveLoad.Save()'; to save, and 'SaveLoad.Load()'; to load

    // SAVE
    public static void Save() {
        // Save High Scores
        FileStream file = File.Create (Application.persistentDataPath + "/saveScore.pcs");
        BinaryWriter scoreWriter = new BinaryWriter (file);
        WriteIntList (scoreWriter, savedHighScoresList);
        // Flush pushes any bytes the writer still holds into the stream before the file is closed.
        scoreWriter.Flush();
        file.Close();

        // Save Settings
        FileStream fileSetting = File.Create (Application.persistentDataPath + "/settings.pcs");
        BinaryWriter settingsWriter = new BinaryWriter (fileSetting);
        // This order (floats, bools, then the song Int32) must match the reads in Load case 1.
        WriteFloatList (settingsWriter, savedSettingsList0);
        WriteBoolList (settingsWriter, savedSettingsList1);
        settingsWriter.Write (savedSettingsSong);
        settingsWriter.Flush();
        fileSetting.Close();
    }

    // LOAD
    public static void Load(int whatToLoad) {
        // whatToLoad symbol table: [0 == HighScore], [1 == Settings]
        switch(whatToLoad) {
        // HighScore
        case 0:
            // If the file is missing, every field stays unchanged. A whatToLoad other than 0 or 1
            // loads nothing.
            if (File.Exists (Application.persistentDataPath + "/saveScore.pcs")) {
                using (FileStream file = File.Open (Application.persistentDataPath + "/saveScore.pcs", FileMode.Open)) {
                    BinaryReader reader = new BinaryReader (file);
                    // A bad count throws InvalidDataException, and a file that ends too early
                    // throws EndOfStreamException. Either exception leaves Load, the using block
                    // still closes the file, and the list and array fields keep their old values.
                    savedHighScoresList = ReadIntList (reader);
                }

                savedHighScores = savedHighScoresList.ToArray();
            }
            break;

        // Settings
        case 1:
            if (File.Exists (Application.persistentDataPath + "/settings.pcs")) {
                using (FileStream file = File.Open (Application.persistentDataPath + "/settings.pcs", FileMode.Open)) {
                    BinaryReader reader = new BinaryReader (file);
                    savedSettingsList0 = ReadFloatList (reader);
                    savedSettingsList1 = ReadBoolList (reader);
                    savedSettingsSong = reader.ReadInt32();
                }

                savedSettings0 = savedSettingsList0.ToArray();
                savedSettings1 = savedSettingsList1.ToArray();
            }
            break;
        }
    }

    // CREATE
    public static void CreateInitSave() {
        // Initialize Highscores
        if (!File.Exists (Application.persistentDataPath + "/saveScore.pcs")) {
            // A new save starts with four high scores of 0.
            for (int i = 0; i < 4; i++) {
                savedHighScoresList.Add(0);
            }
        }
        else {
            // The Save at the end creates both files, so a later call in the same session loads
            // them instead of appending defaults to the lists again.
            Load (0);
        }

        // Initialize Settings
        if (!File.Exists (Application.persistentDataPath + "/settings.pcs")) {
            // The default float list is [0.5, 1], which SettingsManager reads as music volume and
            // sound volume. Three true flags follow, and the song index keeps its default of 0.
            for (int i = 0; i <= 1; i++) {
                switch(i) {
                case 0:
                    savedSettingsList0.Add(0.5f);
                    break;
                case 1:
                    savedSettingsList0.Add(1f);
                    break;
                }
            }
            for (int i = 0; i <= 2; i++) {
                savedSettingsList1.Add(true);
            }
        }
        else {
            Load (1);
        }
        Save();
    }

    // DELETE
    public static void Delete(int whatToDelete) {
        // whatToDelete symbol table: [0 == HighScore], [1 == Settings]
        switch(whatToDelete) {
        case 0:
            // File.Delete does not throw when the file is absent. The in-memory fields are not
            // touched.
            File.Delete (Application.persistentDataPath + "/saveScore.pcs");
            break;
        case 1:
            File.Delete (Application.persistentDataPath + "/settings.pcs");
            break;
        }
    }

    /// <summary>
    /// Layout: an Int32 count, then the items, at 4 bytes per int or float and 1 byte per bool.
    /// With default settings, settings.pcs is 4+8 + 4+3 + 4 = 23 bytes.
    /// </summary>
    static void WriteIntList(BinaryWriter writer, List<int> list) {
        writer.Write (list.Count);
        for (int i = 0; i < list.Count; i++) {
            writer.Write (list[i]);
        }
    }

    static void WriteFloatList(BinaryWriter writer, List<float> list) {
        writer.Write (list.Count);
        for (int i = 0; i < list.Count; i++) {
            writer.Write (list[i]);
        }
    }

    static void WriteBoolList(BinaryWriter writer, List<bool> list) {
        writer.Write (list.Count);
        for (int i = 0; i < list.Count; i++) {
            writer.Write (list[i]);
        }
    }

    static int ReadCount(BinaryReader reader) {
        int count = reader.ReadInt32();
        // A negative or oversized count means the file is unreadable. The bound also caps the list
        // capacity allocated below.
        if (count < 0 || count > maxSavedEntries) {
            throw new InvalidDataException ("Invalid save file");
        }
        return count;
    }

    static List<int> ReadIntList(BinaryReader reader) {
        int count = ReadCount (reader);
        List<int> list = new List<int>(count);
        for (int i = 0; i < count; i++) {
            list.Add (reader.ReadInt32());
        }
        return list;
    }

    static List<float> ReadFloatList(BinaryReader reader) {
        int count = ReadCount (reader);
        List<float> list = new List<float>(count);
        for (int i = 0; i < count; i++) {
            list.Add (reader.ReadSingle());
        }
        return list;
    }

    static List<bool> ReadBoolList(BinaryReader reader) {
        int count = ReadCount (reader);
        List<bool> list = new List<bool>(count);
        for (int i = 0; i < count; i++) {
            list.Add (reader.ReadBoolean());
        }
        return list;
    }
}
