using System.Collections;
using UnityEngine;
using Xunit;

public class MessengerTests
{
    int heard;
    IEnumerator slowListener(int n) { yield return new WaitForSeconds(1f); heard += n; }
    void listener() { heard++; }

    [Fact]
    public void CoBroadcastRunsEachListenerAsACoroutine()
    {
        Host.Reset();
        Messenger.CoAddListener<int>("coTest", slowListener);
        Messenger.CoBroadcast<int>("coTest", 5);
        Assert.Equal(0, heard);
        Host.RunSeconds(1.1f);
        Assert.Equal(5, heard);
        Messenger.CoRemoveListener<int>("coTest", slowListener);
        Assert.False(Messenger.eventTable.ContainsKey("coTest"));
    }

    [Fact]
    public void ALevelLoadDropsListenersButKeepsPermanentOnes()
    {
        Host.Reset();
        Host.RegisterLevel(7, () => new GameObject("empty"));
        Messenger.AddListener("dropped", listener);
        Messenger.AddListener("kept", listener);
        Messenger.MarkAsPermanent("kept");
        Application.LoadLevel(7);
        Host.Frame();

        Messenger.Broadcast("dropped");
        Messenger.Broadcast("kept");
        Assert.Equal(1, heard);
        Assert.False(Messenger.eventTable.ContainsKey("dropped"));
        Messenger.RemoveListener("kept", listener);
    }
}
