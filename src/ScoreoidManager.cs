using UnityEngine;
using System.Collections;

public class ScoreoidManager : MonoBehaviour {

    public static ScoreoidManager Instance;

	// Use this for initialization
	void Start () {
	    // Only the first instance to run Start is kept in Instance. Later copies stay in the scene
	    // but are never reached through it.
	    if(!Instance)
            Instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    public void SendScore(string username, int score){
        string url = "https://www.scoreoid.com/api/createScore";
        WWWForm form = new WWWForm();
        form.AddField("api_key", "YOUR_API_KEY");
        form.AddField("game_id", "YOUR_GAME_ID");
        form.AddField("response", "xml");

        // score with associated user information
        form.AddField("username", username);
        form.AddField("score", score.ToString());
        WWW www = new WWW(url, form);
        StartCoroutine(OnSendScore(www));
    }

    /// <summary>
    /// Runs as a coroutine so the request does not block the frame. The outcome is only logged and
    /// never reported to the caller.
    /// </summary>
    IEnumerator OnSendScore(WWW www) {
        // wait until the scoreoid API has a response
        yield return www;
        if (www.error == null) {
            Debug.Log("WWW Ok!: " + www.text);
        }
        else {
            Debug.Log("WWW Error: " + www.error);
        }
    }

}
