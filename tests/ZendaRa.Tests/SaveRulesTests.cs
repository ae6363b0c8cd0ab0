// The rules the jobs rest on that need no scene: the event bus.
using System;
using System.IO;
using UnityEngine;
using Xunit;
using ZendaRa;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveRulesTests
{
    static string FreshData()
    {
        // Each call gets its own empty folder, a GUID in "N" form with no hyphens, and Host.Reset
        // points the game's data at it.
        string dir = Path.Combine(Path.GetTempPath(), "zr-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Host.Reset(dir);
        return dir;
    }

    [Fact]
    public void EventsReachTheirListenersUntilRemoved()
    {
        FreshData();
        int calls = 0;
        EventHandler handler = (sender, args) => calls++;
        // Any event type will do; zero is cast so the test does not depend on the enum's member
        // names.
        XJEventType type = (XJEventType)0;
        XJEventManager.Instance.AddListener(type, handler);
        XJEventManager.Instance.PostNotification(type, this, EventArgs.Empty);
        XJEventManager.Instance.RemoveListener(type, handler);
        XJEventManager.Instance.PostNotification(type, this, EventArgs.Empty);
        // Only the post made before RemoveListener reaches the handler.
        Assert.Equal(1, calls);
    }
}
