using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// One wave file (Resources/Levels/level-wave.xml): its units, or a meteor shower when Meteor is 1.
/// </summary>
[Serializable]
public class XMLLevel
{
    public XMLUnit[] Units = new XMLUnit[0];
    public int Meteor;
    public int Count;
    public float HPBase;
    public float Duration;
    public int Origin;
    public float MeteorSpeed;
    public string DropRules = string.Empty;

    public static XMLLevel LoadFromResources(string path)
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        if (asset == null)
        {
            return null;
        }
        using (StringReader reader = new StringReader(asset.text))
        {
            return (XMLLevel)new XmlSerializer(typeof(XMLLevel)).Deserialize(reader);
        }
    }

    /// <summary>
    /// Writes the wave where LoadFromResources finds it (path as Constants.LevelData.Path + "1-1").
    /// </summary>
    public void SaveToResources(string path)
    {
        string file = Path.Combine(Application.dataPath, "Resources", path + ".xml");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        using (StreamWriter writer = new StreamWriter(file))
        {
            new XmlSerializer(typeof(XMLLevel)).Serialize(writer, this);
        }
    }
}
