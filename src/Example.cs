/*
 * Demo MonoBehaviour that starts Umeng analytics with an app key and channel, turns on logging,
 * and draws two buttons that report one level's start and finish.
 */
using UnityEngine;

public class Example :MonoBehaviour {

	void Start () {
        Umeng.Analytics.StartWithAppKeyAndChannelId("app key", "App Store");
        Umeng.Analytics.SetLogEnabled(true);
	}
    private void OnGUI()
    {
        if (GUI.Button(new Rect(150, 100, 500, 100), "StartLevel"))
        {
            Umeng.GA.StartLevel("your level name");
        }
        if (GUI.Button(new Rect(150, 300, 500, 100), "FinishLevel"))
        {
            Umeng.GA.FinishLevel("your level name");
        }
        
    }
}
