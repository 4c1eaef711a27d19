/*
 * Saves and restores haircuts as XML. Each HairInfo records one strand by its object name, with
 * control points, length, curl, frizz, razored and shaved flags, and four gradient colours.
 * SaveHaircut fills the list from HairImplementation objects and writes it to a file. The loaders
 * read either a Resources text asset or the saved file, copy each record onto the child with the
 * same name, and then have the strand rebuild itself.
 */
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class HairInfo 
{
	[XmlElement("Name")]
	public string name;
	
	[XmlElement("ControlPoints")]
	public Vector2[] controlPoints;
	
	[XmlElement("Length")]
	public float length;
	
	[XmlElement("CurlFactor")]
	public float curlFactor;
	
	[XmlElement("FrizzFactor")]
	public float frizzFactor;
	
	[XmlElement("Razored")]
	public bool razored = false;
	
	[XmlElement("Shaved")]
	public bool shaved = false;
	
	[XmlElement("Color1")]
	public Color32 color1;
	
	[XmlElement("Color2")]
	public Color32 color2;
	
	[XmlElement("Color3")]
	public Color32 color3;
	
	[XmlElement("Color4")]
	public Color32 color4;
}

/// <summary>
/// With XmlElement on the list, each HairInfo becomes a Hair element directly under Haircut, with
/// no wrapper.
/// </summary>
[XmlRootAttribute("Haircut")]
public class SaveContainer
{
	[XmlElement("Hair")]
	public List<HairInfo> hairInfos;
	
	public void SaveHaircut(ArrayList hairs, string path)
	{
		hairInfos = new List<HairInfo>();
		// Each ArrayList item is cast to HairImplementation, so any other item type throws
		// InvalidCastException.
		foreach (HairImplementation hair in hairs)
		{
			HairInfo info = new HairInfo();
			info.controlPoints = hair.controlPoints;
			info.name = hair.gameObject.name;
			// Only gradient keys 1 to 4 are stored; key 0 is not saved, and loading leaves it
			// unchanged.
			info.color1 = hair.colorGradient.colorKeys[1].color;
			info.color2 = hair.colorGradient.colorKeys[2].color;
			info.color3 = hair.colorGradient.colorKeys[3].color;
			info.color4 = hair.colorGradient.colorKeys[4].color;
			info.length = hair.length;
			info.frizzFactor = hair.frizzFactor;
			info.curlFactor = hair.curlFactor;
			info.shaved = hair.shaved;
			info.razored = hair.razored;
			hairInfos.Add(info);
		}

		FileInfo fileInfo = new FileInfo(path);
		// Deleting first means OpenOrCreate starts from an empty file; without it, a shorter
		// document would leave the old file's tail behind.
		if (fileInfo.Exists)
		{
			fileInfo.Delete();
		}
		
		XmlSerializer ser = new XmlSerializer(typeof(SaveContainer));
		using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate))
		{
			ser.Serialize(fs, this);
		}
	}
	
	public static void LoadHaircutFromResources(GameObject parent, string hairCutName)
	{
		// A null or empty name falls back to haircut1.
		string name = "haircut1";
		if (!string.IsNullOrEmpty(hairCutName))
		{
			name = hairCutName;
		}
		
		TextAsset asset = Resources.Load("Haircuts/" + name) as TextAsset;
		
		if (asset == null)
		{
			Debug.LogError("Couldn't find haircut: " + name);
			return;
		}
		
		// The text is encoded into memory with StreamWriter's default UTF-8 and rewound, because
		// the deserializer reads from the current position.
		MemoryStream stream = new MemoryStream();
		StreamWriter writer = new StreamWriter(stream);
		writer.Write(asset.text);
		writer.Flush();
		stream.Position = 0;
		
		LoadHaircut(stream, parent);
	}
	
	public static void LoadHaircut(GameObject parent)
	{
		// Only haircut.xml in persistentDataPath, where GSSaveHaircutButton saves, is read. If it is
		// absent, this silently does nothing.
		string path = Application.persistentDataPath + "/haircut.xml";
		FileInfo fileInfo = new FileInfo(path);
		if (!fileInfo.Exists)
		{
			return;
		}
		
		Stream stream = new FileStream(path, FileMode.Open);
		LoadHaircut(stream, parent);
	}
	
	public static void LoadHaircut(Stream stream, GameObject parent)
	{
		XmlSerializer ser = new XmlSerializer(typeof(SaveContainer));
		
		// The using block disposes whatever stream is passed in, including the file stream opened
		// by the other overload.
		using (stream)
		{
			SaveContainer container = ser.Deserialize(stream) as SaveContainer;
			foreach (HairInfo info in container.hairInfos)
			{
				GameObject hairObject = GameObjectUtilities.FindChildWithName(parent, info.name);
				// Records whose name matches no child are skipped.
				if (hairObject == null)
				{
					continue;
				}
				
				HairImplementation hair = hairObject.GetComponent<HairImplementation>();
				hair.controlPoints = info.controlPoints;
				
				GradientColorKey[] keys = hair.colorGradient.colorKeys;
				keys[1].color = info.color1;
				keys[2].color = info.color2;
				keys[3].color = info.color3;
				keys[4].color = info.color4;
				hair.colorGradient.colorKeys = keys;
				
				hair.length = info.length;
				hair.curlFactor = info.curlFactor;
				hair.frizzFactor = info.frizzFactor;
				hair.razored = info.razored;
				hair.shaved = info.shaved;

				hair.UpdatePositions();
				hair.UpdateColors();
				hair.LimitLength();
				hair.UpdateTextureFrame();
				hair.UpdateUVS();
			}
		}
	}
}
