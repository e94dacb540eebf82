/*
 * When the object is enabled, it fetches a leaderboard from a web endpoint and reads the "rate"
 * elements from the XML reply. Each result fills one TOP10Line row with a flag sprite, a country
 * name and a score. The loading object stays visible while the request is pending. Flag lookup
 * builds a name array from flagSprites on first use and maps a match back by index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

[System.Serializable]
public class Props
{
    public string name;
    public int score;
}


public class Top10 : MonoBehaviour
{
    public TOP10Line[] lines;
    public Sprite[] flagSprites;
    public GameObject loading;

    string[] flagsNameArray;
    
    string url = "http://scores.example/goal_game/display.php";
    Dictionary<string, Sprite> flagsDict = new Dictionary<string, Sprite>();

    void Start()
    {

    }

    public Sprite GetFlag(string flagName)
    {
        // The name array is built only once, so flagSprites must be assigned before the first call
        // and keep its order afterwards.
        if (flagsNameArray == null)
        {
            flagsNameArray = new string[flagSprites.Length];
            for (int i = 0; i < flagsNameArray.Length; i++)
            {
                flagsNameArray[i] = flagSprites[i].name;
            }
        }
        // Expects the server name to match a sprite asset name exactly; an unknown name gets no flag.
        int index = System.Array.IndexOf(flagsNameArray, flagName);
        return index < 0 ? null : flagSprites[index];
    }

    void OnEnable()
    {
        // This runs on every enable, so the table reloads each time the panel is shown.
        StartCoroutine("GetScore");
    }

    IEnumerator GetScore()
    {
		// Clearing every row first means no old entries stay on screen if fewer results come back.
		foreach (TOP10Line l in lines)
        {
            l.countryNames.SetText(string.Empty);
            l.scores.SetText(string.Empty);
            l.flags.sprite = null;
        }
		loading.SetActive(true);
        WWW hs_get = new WWW(url);
        yield return hs_get;
		loading.SetActive(false);

        List<Props> countries = new List<Props>();
        int i = 0;

        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, the parser does not fetch external references such as DTDs.
        xmlDoc.XmlResolver = null;
        
        xmlDoc.LoadXml(hs_get.text);
        XmlNodeList usersList = xmlDoc.GetElementsByTagName("rate");
        print("usersList.Count " + usersList.Count);


        foreach (XmlNode userInfo in usersList)
        {
            Props p = new Props();
            countries.Add(p);
            // Extra results and unassigned rows are skipped; for example, 12 entries with 10 lines
            // fill rows 0 to 9.
            if (i < lines.Length && lines[i])
            {
                // The name attribute is both the flag key and the country lookup key.
                lines[i].flags.sprite = GetFlag(userInfo.Attributes["name"].InnerText);
                lines[i].countryNames.SetText(Model.instance.GetCountry(userInfo.Attributes["name"].InnerText));
                lines[i].scores.SetText(userInfo.InnerText);
            }
            i++;
        }
    }

    void OnClose()
    {
        gameObject.SetActive(false);
    }

}
