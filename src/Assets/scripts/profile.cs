/*
 * Serializes the shared stuff value under an XML root named profiles. Because stuff reads and
 * writes gameState.Instance, deserializing a profile changes the game state, and every constructed
 * profile becomes the static instance.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("profiles")]
public class profile
{
	public static profile instance;
	
	 [XmlElement("stuff")]
        public int stuff
        {
            get
            {
                return gameState.Instance.stuff;
            }

            set
            {
            	gameState.Instance.stuff = value;
            }
        }

	public profile()
	{
		instance = this;
	}

	public void Awake()
	{
		
	}

  public void OnApplicationQuit()
  {
    instance = null;
  }

    /// <summary>
    /// File.Exists also returns false for a null or empty path.
    /// </summary>
    public bool checkFile(string path)
    {
        if (System.IO.File.Exists(path))
        {
            return true;
        }

        return false;
    }
}
