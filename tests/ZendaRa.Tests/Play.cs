// Starts the game headless for a test, as examples/Player does, and reads what it shows and logs.
using System;
using System.IO;
using UnityEngine;
using ZendaRa;

public static class Play
{
    public static StringWriter Log;

    // A fresh data folder (or the given one) and the start scene; pastFirstPlay skips the practice
    // fight; beforeScene may change the loaded assets first.
    public static string Start(string data = null, bool pastFirstPlay = false, Action beforeScene = null)
    {
        data = data ?? Path.Combine(Path.GetTempPath(), "zr-play-" + Guid.NewGuid().ToString("N"));
        Log = new StringWriter();
        Host.Output = Log;
        Host.Reset(data);
        if (pastFirstPlay)
        {
            PlayerPrefs.SetInt("isFirstPlay", 1);
        }
        if (beforeScene != null)
        {
            beforeScene();
        }
        Host.LoadScene("StartScene");
        return data;
    }

    // From a fresh start past its first play to the home menu.
    public static string Home(string data = null)
    {
        data = Start(data, true);
        Host.Wait(3);
        Host.Click("Play_Button");
        Host.Wait(5);
        return data;
    }

    public static string Screen
    {
        get { return Host.Show(); }
    }

    public static string Text(string id)
    {
        return LTLocalization.GetText(id);
    }
}
