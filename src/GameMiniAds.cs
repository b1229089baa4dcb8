/*
 * Fetches a JSON list from url when the component starts and copies the names and links of the
 * "more_game_Android" entries onto two on-screen items. The request runs in a coroutine, so
 * ParseJson fills the text meshes and overwrites linkGame1 and linkGame2 only after the download
 * ends without error. Until then, or if the request fails, ClickGame1 and ClickGame2 open the
 * default links.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class GameMiniAds : MonoBehaviour
{
    public GameObject itemGame1;
    public GameObject itemGame2;

    /// <summary>
    /// Default targets for ClickGame1 and ClickGame2; they stay in place when the request fails or
    /// the list has fewer than two entries.
    /// </summary>
    string linkGame1 = "https://itunes.apple.com//app/idAPP_ID_1";
    string linkGame2 = "https://itunes.apple.com//app/idAPP_ID_2";

    /// <summary>
    /// Where the more-games list is fetched from.
    /// </summary>
    public string url = "https://ads.example/shared/jsonCheck.jsp";

    void Start()
    {
        Debug.Log("RUN DAY   GameMiniAds ");

        WWW www = new WWW(url);
        // The WWW object is created here and handed to the coroutine, which yields on it until the
        // download finishes.
        StartCoroutine(WaitForRequest(www));
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator WaitForRequest(WWW www)
    {

        yield return www;
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.text);
            ParseJson(www.text);
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
    }

    private void ParseJson(string strJson)
    {
        Debug.Log("x laf : " + strJson);
        var N = JSON.Parse(strJson);

        JSONArray items = N["more_game_Android"].AsArray;
        for (int i = 0; i < items.Count; i++)
        {
            var item = items[i];
            Debug.Log("Duwx lieu la " + item["name"]);
            string Namegame = item["name"];
            string linkGame = item["link"];
            string img = item["image"];
            Debug.Log("URL IMAGE " + img);

            // Only array entries 0 and 1 are used; any past 1 are read and logged but shown
            // nowhere.
            if (i == 0)
            {
              
                // Child index 1 of each item must carry a tk2dTextMesh; the entry's name goes
                // there, and the "image" value is only logged.
                itemGame1.transform.GetChild(1).GetComponent<tk2dTextMesh>().text = Namegame;
                linkGame1 = linkGame;
                Debug.Log("URL i =0 ");
            }
            else if (i == 1)
            {
               itemGame2.transform.GetChild(1).GetComponent<tk2dTextMesh>().text= Namegame;
                linkGame2 = linkGame;
            }
        }


    }

    IEnumerator GetImage(string imageUrl, Image image)
    {
        WWW www = new WWW(imageUrl);
        yield return www;
        // Builds a sprite covering the whole downloaded texture, with its pivot at the bottom-left
        // corner (0, 0).
        image.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));


    }


    void myFunctionForOnClickEvent(string argument1, int argument2)
    {
        print("CLIC " + argument1 + ", " + argument2);
        // argument1 is opened as a URL; argument2 only appears in the log.
        Application.OpenURL(argument1);
    }


    private void ClickGame1()
    {
        print("ClickGame1 " + linkGame1);
        Application.OpenURL(linkGame1);
    }
    private void ClickGame2()
    {
        print("ClickGame2 " + linkGame2);
        Application.OpenURL(linkGame2);
    }
}
