/*
 * Tests drive the static EventHub with throwaway listeners under keys of their own and unregister
 * them at the end, so the shared hub keeps no leftovers for later tests. The Button test sends
 * mouse messages straight to a GameObject without running any frames.
 */
using System;
using System.Collections.Generic;
using Calnevan.Events;
using UnityEngine;
using Xunit;

// The framework rules the jobs rest on: EventHub dispatch and Button clicks.
public class FrameworkTests
{
    /// <summary>
    /// Records every key it is handled for; OnHandle lets a test act in the middle of a dispatch.
    /// </summary>
    private sealed class Listener : IEventListener
    {
        public readonly List<int> Keys = new List<int>();
        public Action OnHandle;

        public void HandleEvent(object sender, int key, EventArgs args)
        {
            Keys.Add(key);
            OnHandle?.Invoke();
        }
    }

    [Fact]
    public void EventHub_DispatchReachesEachListenerOfThatKeyOnce()
    {
        const int key = 900001, otherKey = 900002;
        Listener a = new Listener(), b = new Listener(), other = new Listener();
        EventHub.RegisterEvent(key, a);
        // a is registered twice for the same key, yet its assertion below expects a single call.
        EventHub.RegisterEvent(key, a);
        EventHub.RegisterEvent(key, b);
        EventHub.RegisterEvent(otherKey, other);

        EventHub.DispatchEvent(this, key, EventArgs.Empty);
        Assert.Equal(new[] { key }, a.Keys);
        Assert.Equal(new[] { key }, b.Keys);
        Assert.Empty(other.Keys);

        EventHub.UnregisterEvent(key, a);
        EventHub.UnregisterEvent(key, b);
        EventHub.UnregisterEvent(otherKey, other);
    }

    [Fact]
    public void EventHub_UnregisteringWhileHandlingStopsOnlyThoseUnregistered()
    {
        const int key = 900003;
        Listener first = new Listener(), second = new Listener(), third = new Listener();
        // Acting during the first dispatch, first removes itself and second. The assertions then
        // expect second never to be called, not even in that dispatch, while third still receives
        // both dispatches.
        first.OnHandle = () =>
        {
            EventHub.UnregisterEvent(key, first);
            EventHub.UnregisterEvent(key, second);
        };
        EventHub.RegisterEvent(key, first);
        EventHub.RegisterEvent(key, second);
        EventHub.RegisterEvent(key, third);

        EventHub.DispatchEvent(this, key, EventArgs.Empty);
        EventHub.DispatchEvent(this, key, EventArgs.Empty);
        Assert.Single(first.Keys);
        Assert.Empty(second.Keys);
        Assert.Equal(2, third.Keys.Count);

        EventHub.UnregisterEvent(key, third);
    }

    [Fact]
    public void Button_ClickIsAPressThenARelease()
    {
        GameObject go = new GameObject("FrameworkTests.Button");
        int clicks = 0;
        go.AddComponent<Calnevan.Ui.Button>().OnClickEvent = (sender, args) => clicks++;

        // A release with no press before it is not a click, and the second release after one press
        // adds no click either.
        go.SendMessage("OnMouseUp");
        Assert.Equal(0, clicks);
        go.SendMessage("OnMouseDown");
        go.SendMessage("OnMouseUp");
        go.SendMessage("OnMouseUp");
        Assert.Equal(1, clicks);

        UnityEngine.Object.Destroy(go);
    }
}
