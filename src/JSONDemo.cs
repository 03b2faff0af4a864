/*
 * Downloads a JSON array from a web endpoint and splits it by hand into single objects. It parses
 * the object at index num into JsonData, then downloads that entry's image and shows it on this
 * object's Image. ButtonClick opens the entry's description field as a URL.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;


public class JSONDemo : MonoBehaviour
{

    public int num;

    Image img;
    string gameLink;
    public JsonData data;

    void Start()
    {
        img = GetComponent<Image>();
        StartCoroutine(LoadGameData());
      
    }

    public void ButtonClick()
    {
        
        Application.OpenURL(data.description); 
        
    }

    IEnumerator LoadGameData()
    {
        WWW appsRequest = new WWW("http://apps.example/sandbox/mobileapps/apps/getCategory/?id=1004");
        yield return appsRequest;

        // On an error or an empty body, the coroutine ends quietly and the Image is left
        // unchanged.
        if (appsRequest.error != null || appsRequest.text == "") { appsRequest.Dispose(); yield break; }
      

        // Strips the outer brackets, splits on '}', and puts the brace back on each piece. Pieces
        // after the first also lose their leading comma. For example, [{"a":1},{"b":2}] gives
        // {"a":1} and {"b":2}, and the empty last piece is left untouched.
        string jsonString = appsRequest.text.Substring(1,appsRequest.text.Length-2);
        string[] jsonStringArray = jsonString.Split('}');
        jsonStringArray[0] = jsonStringArray[0] + "}";
        for(int i=1;i< jsonStringArray.Length-1;i++)
        {
            jsonStringArray[i] = jsonStringArray[i].Substring(1);
            jsonStringArray[i] = jsonStringArray[i] + "}";
        }
        // num must index one of the split objects.
        String jsonStr = jsonStringArray[num];
        data = JsonUtility.FromJson<JsonData>(jsonStr);
        WWW www = new WWW(data.app_img);
        yield return www; // wait.. let me load it..

        if (www.error == null)
        {
            Texture2D tex2d = www.texture;

            // A pivot of Vector2.zero anchors the sprite at its bottom-left corner.
            img.sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), Vector2.zero);

    
            gameLink = appsRequest.text;
            img.enabled = true;
        }
        www.Dispose();
        appsRequest.Dispose();



    }
    [System.Serializable]
    public class JsonData
    {
        public string id;
        public string name;
        public string description;
        public string app_img;
        public string service_id;
        public string parnet_id;
    }


    [System.Serializable]
    public class JsonDataArray
    {
        public List<JsonData> jsonData;
    }

    }
