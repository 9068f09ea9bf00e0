/*
 * Loads JSON text assets through Resources and deserializes them with JsonFx into one object or an
 * array, and writes strings to files under the working directory's Assets/Resources/JSON folder.
 * ReadContents and SaveContents share one fixed path and the length-prefixed BinaryWriter string
 * format. GetJsonFromText does not deserialize; it only logs each line of the asset.
 */
using UnityEngine;

using JsonFx.Json;
using System.IO;

public class JsonReaderWriter {

	private const string FILE_PATH = "/Assets/Resources/JSON/MyFileX.txt";
	private StringReader reader;
    
    public T GetJsonFromFile<T>(string file)
    {
		// A missing asset makes Resources.Load return null, and reading .text then throws a
		// NullReferenceException.
		StringReader reader = new StringReader(((TextAsset) Resources.Load(file, typeof(TextAsset))).text);

		T gameObject = JsonReader.Deserialize<T>(reader.ReadToEnd());
		reader.Close();
		
		return gameObject;
	}

	public T[] GetJsonFromFileToList<T>(string file)
	{
		StringReader reader = new StringReader(((TextAsset) Resources.Load(file, typeof(TextAsset))).text);
		
		// The text must hold a top-level JSON array.
		T[] result = JsonReader.Deserialize<T[]>(reader.ReadToEnd());
		reader.Close();
		
		return result;
	}

	public void GetJsonFromText(TextAsset file)
	{
        this.reader = new StringReader(file.text);
		if (this.reader == null)
        {
            Debug.Log("not found or not readable");
            return;
        }
        string line;
        while ((line = this.reader.ReadLine()) != null)
        {
            Debug.Log("-->" + line);
        }
	}

    public T[] GetJsonFromTextToList<T>(string text)
    {
        return JsonReader.Deserialize<T[]>(text);
    }
	
	/// <summary>
	/// Reads the file that SaveContents writes under CurrentDirectory.
	/// </summary>
	public string ReadContents()
	{    
		string returnString = "";
		
		// FileMode.Open throws if nothing has been saved at this path yet.
		using (FileStream stream = new FileStream(System.Environment.CurrentDirectory + FILE_PATH, FileMode.Open))
		{
			// ReadString expects the length prefix that BinaryWriter.Write(string) puts before the
			// text.
			returnString = new BinaryReader(stream).ReadString();
			stream.Close();
		}
		
		return returnString;
	}



	public void SaveJsonToFile(string fileName, string data)
	{
        string filePath =  System.Environment.CurrentDirectory  + "/Assets/Resources/JSON/";

		if (!Directory.Exists(filePath))
		{
			Directory.CreateDirectory(filePath);
		}

		// An existing file with the same name is overwritten.
		StreamWriter sw = new StreamWriter(filePath + fileName + ".txt");
		sw.Write(data);
		sw.Close();
		Debug.Log("End save");
	}

	public void SaveContents(string text) 
	{
		// FileMode.Create truncates any earlier contents.
		using (FileStream stream = new FileStream(System.Environment.CurrentDirectory + FILE_PATH, FileMode.Create))
		{
			Debug.Log(text);
			new BinaryWriter(stream).Write(text);
			stream.Close();
			
			Debug.Log("Sav end");
		}
	}
}
