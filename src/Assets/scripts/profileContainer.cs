/*
 * Saves and loads an XML document rooted at profileCollection through XmlSerializer. The class
 * declares no public members, so only the root element is written.
 */
using UnityEngine;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;


[XmlRoot("profileCollection")]
public class profileContainer
{	
	public profileContainer()
	{

	}
	
	/// <summary>
	/// FileMode.Create overwrites any existing file at path.
	/// </summary>
	public  void Save(string path)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(profileContainer));
        using (FileStream stream = new FileStream(path, FileMode.Create))
        {
            serializer.Serialize(stream, this);
        }
    }
 
    /// <summary>
    /// FileMode.Open throws FileNotFoundException when path does not exist.
    /// </summary>
    public static profileContainer Load(string path)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(profileContainer));
        using (FileStream stream = new FileStream(path, FileMode.Open))
        {
            // A null XmlResolver stops the reader from fetching external DTDs or entities that the
            // document references.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.XmlResolver = null;
            return serializer.Deserialize(XmlReader.Create(stream, settings)) as profileContainer;
        }
    }
 
    //Loads the xml directly from the given string. Useful in combination with www.text.
    public static profileContainer LoadFromText(string text)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(profileContainer));
        XmlReaderSettings settings = new XmlReaderSettings();
        settings.XmlResolver = null;
        return serializer.Deserialize(XmlReader.Create(new StringReader(text), settings)) as profileContainer;
    }
}
