using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class URLManager
{
    // Resources text file, one "URL#address" line per link
    private const string urlsFile = "Settings/URLs";

    private static Dictionary<URL, string> urlDictionary;

    public static void OpenURL(URL url)
    {
        Application.OpenURL(GetAddress(url));
    }

    public static void SendEmail()
    {
        Application.OpenURL("mailto:" + GetAddress(URL.email));
    }

    private static string GetAddress(URL url)
    {
        if (urlDictionary == null)
        {
            LoadURLs();
        }
        return urlDictionary[url];
    }

    private static void LoadURLs()
    {
        urlDictionary = new Dictionary<URL, string>();

        TextAsset textAsset = (TextAsset)Resources.Load(urlsFile, typeof(TextAsset));

        StringReader reader = new StringReader(textAsset.text);
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == string.Empty) continue;

            string[] data = line.Split('#');
            urlDictionary.Add((URL)System.Enum.Parse(typeof(URL), data[0]), data[1]);
        }
        reader.Close();
    }
}
