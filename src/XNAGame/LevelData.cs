/*
 * Saves and loads a level layout as XML through XmlSerializer, which reads and writes the struct's
 * public fields. Both methods catch every exception and report only success or failure through
 * their bool result.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using Microsoft.Xna.Framework;

namespace XNAGame
{
    public struct LevelData
    {
        public List<PlatformData> Platforms;
        public List<PowerupData> Powerups;
        public Vector2 SpawnPoint;
        public string BackgroundImageName;
        public Vector2 EditorViewportSize;

        /// <summary>
        /// On any failure, such as a missing file or malformed XML, leveldata is set to null and
        /// false is returned; on success it holds the deserialized value.
        /// </summary>
        public static bool ReadFromFile(string filename, out LevelData? leveldata)
        {
            try
            {
                XmlSerializer xs = new XmlSerializer(typeof(LevelData));
                using StreamReader sr = new StreamReader(filename);
                
                leveldata = (LevelData)xs.Deserialize(sr);
                sr.Close();
                return true;
            }
            catch { leveldata = null; return false; }
        }

        /// <summary>
        /// Takes the struct by ref to avoid copying it. StreamWriter overwrites an existing file,
        /// so a failure during serialization can leave the file truncated even though false is
        /// returned.
        /// </summary>
        public static bool SaveToFile(string filename, ref LevelData leveldata)
        {
            try
            {
                XmlSerializer xs = new XmlSerializer(typeof(LevelData));
                using StreamWriter sw = new StreamWriter(filename);
                
                xs.Serialize(sw, leveldata);
                sw.Close();
                return true;
            }
            catch { return false; }
        }
    }
}
