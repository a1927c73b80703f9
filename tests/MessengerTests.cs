/*
 * Checks that loading a level clears the messenger's event table except for events marked
 * permanent: after the load only the "kept" broadcast reaches the counting listener, so heard ends
 * at 1.
 */
using UnityEngine;
using Xunit;

public class MessengerTests
{
    int heard;
    void listener() { heard++; }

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
        // The event table is static, so the permanent listener is removed here rather than left in
        // place for later tests.
        Messenger.RemoveListener("kept", listener);
    }
}
