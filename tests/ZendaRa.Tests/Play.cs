// Starts the game headless for a test, as examples/Player does, and reads what it shows and logs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using ZendaRa;

public static class Play
{
    public static StringWriter Log;

    // The game's static state (values, engine objects, events) as a new process has it, put back
    // before every start.
    static Dictionary<FieldInfo, object> statics;

    // A fresh data folder (or the given one) and the start scene; pastFirstPlay skips the practice
    // fight; beforeScene may change the loaded assets first.
    public static string Start(string data = null, bool pastFirstPlay = false, Action beforeScene = null)
    {
        data = data ?? Path.Combine(Path.GetTempPath(), "zr-play-" + Guid.NewGuid().ToString("N"));
        ResetStatics();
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

    static void ResetStatics()
    {
        if (statics == null)
        {
            statics = new Dictionary<FieldInfo, object>();
            foreach (Type type in typeof(GameData).Assembly.GetTypes())
            {
                if (!type.ContainsGenericParameters)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        Type t = field.FieldType;
                        if (!field.IsLiteral && !field.IsInitOnly && (t.IsValueType || typeof(UnityEngine.Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)))
                        {
                            statics[field] = field.GetValue(null);
                        }
                    }
                }
            }
        }
        foreach (var pair in statics)
        {
            pair.Key.SetValue(null, pair.Value);
        }
    }

    public static string Screen
    {
        get { return Host.Show(); }
    }

    // The screen line of the object whose path ends with end.
    public static string Line(string end)
    {
        return Array.Find(Host.Show().Split('\n'), l => l.Split(' ')[0].EndsWith(end));
    }

    // A shot as jobs.md aims it: down at the arm, drag back past 3.5 units, hold, release.
    public static void Shoot(int dx = -480, int dy = -50, float after = 0.6f)
    {
        string[] arm = Host.Where("dabi0_1").Split(' ');
        int x = int.Parse(arm[0]), y = int.Parse(arm[1]);
        Host.TouchDown(x, y);
        Host.TouchMove(x + dx, y + dy);
        Host.Wait(0.4f);
        Host.TouchUp();
        Host.Wait(after);
    }

    public static string Text(string id)
    {
        return LTLocalization.GetText(id);
    }
}
