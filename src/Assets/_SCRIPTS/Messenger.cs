/*
 * Delivers named events from broadcasters to listeners through one static table. Broadcast invokes
 * the stored delegate directly. CoBroadcast starts each co-listener as its own coroutine on a
 * helper object that is kept across level loads. The helper is made on the first add or
 * co-broadcast and plants a mark object in each level; when that mark is destroyed, every event
 * not marked permanent is removed. The broadcaster and the listeners of one event must use the
 * same delegate type.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//events by name; co-listeners run as coroutines on a helper kept across levels; listeners not marked permanent are dropped when their level unloads
public static class Messenger {
	/// <summary>
	/// One combined delegate per event name; the key exists only while a listener remains, since
	/// remove drops it with the last one.
	/// </summary>
	public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();
	private static List<string> permanentMessages = new List<string>();
	private static messengerHelper helper;

	public class messengerHelper : MonoBehaviour {
		public bool isLevelMark;

		//the mark lives in the level: its destruction means the level is unloading
		void OnDestroy(){
			if(isLevelMark) cleanup();
		}
		/// <summary>
		/// Sent to the persistent helper after each load, and plants a mark in the new level; a
		/// mark ignores it.
		/// </summary>
		public void OnLevelWasLoaded(int level){
			if(!isLevelMark) new GameObject("messengerLevelMark").AddComponent<messengerHelper>().isLevelMark = true;
		}
	}

	private static void checkHelper(){
		if(helper != null) return;
		GameObject o = new GameObject("messengerHelper");
		UnityEngine.Object.DontDestroyOnLoad(o);
		helper = o.AddComponent<messengerHelper>();
		// Called by hand so that the level already loaded also gets a mark; the level number is
		// not used.
		helper.OnLevelWasLoaded(0);
	}

	public static void MarkAsPermanent(string eventType){
		permanentMessages.Add(eventType);
	}

	private static void cleanup(){
		// The keys are copied first, because removing entries while enumerating Keys throws
		// InvalidOperationException.
		foreach(string key in new List<string>(eventTable.Keys)){
			if(!permanentMessages.Contains(key)) eventTable.Remove(key);
		}
	}

	private static void add(string eventType, Delegate listener){
		checkHelper();
		Delegate d;
		eventTable.TryGetValue(eventType, out d);
		// Combine(null, listener) returns the listener itself. A handler added twice runs twice
		// per broadcast, and a listener of another delegate type makes Combine throw
		// ArgumentException.
		eventTable[eventType] = Delegate.Combine(d, listener);
	}

	private static void remove(string eventType, Delegate listener){
		Delegate d;
		if(!eventTable.TryGetValue(eventType, out d)) return;
		// Remove takes out the last occurrence of the handler and returns null when none remain,
		// which drops the key.
		d = Delegate.Remove(d, listener);
		if(d == null) eventTable.Remove(eventType);
		else eventTable[eventType] = d;
	}

	//a listener of another signature is an error, no listener is nothing
	private static T get<T>(string eventType) where T : class {
		Delegate d;
		return eventTable.TryGetValue(eventType, out d) ? (T)(object)d : null;
	}

	private static void start(Delegate d, Func<Delegate, IEnumerator> call){
		if(d == null) return;
		checkHelper();
		// Each listener gets its own coroutine, because invoking the combined delegate would
		// return only the last listener's enumerator.
		foreach(Delegate listener in d.GetInvocationList()) helper.StartCoroutine(call(listener));
	}

	public static void AddListener(string eventType, Callback handler){ add(eventType, handler); }
	public static void AddListener<T>(string eventType, Callback<T> handler){ add(eventType, handler); }
	public static void AddListener<T, U>(string eventType, Callback<T, U> handler){ add(eventType, handler); }

	public static void RemoveListener(string eventType, Callback handler){ remove(eventType, handler); }
	public static void RemoveListener<T>(string eventType, Callback<T> handler){ remove(eventType, handler); }
	public static void RemoveListener<T, U>(string eventType, Callback<T, U> handler){ remove(eventType, handler); }

	public static void Broadcast(string eventType){
		Callback c = get<Callback>(eventType);
		if(c != null) c();
	}
	public static void Broadcast<T>(string eventType, T arg1){
		Callback<T> c = get<Callback<T>>(eventType);
		if(c != null) c(arg1);
	}
	public static void Broadcast<T, U>(string eventType, T arg1, U arg2){
		Callback<T, U> c = get<Callback<T, U>>(eventType);
		if(c != null) c(arg1, arg2);
	}

	public static void CoAddListener(string eventType, CoCallback handler){ add(eventType, handler); }
	public static void CoAddListener<T>(string eventType, CoCallback<T> handler){ add(eventType, handler); }
	public static void CoAddListener<T, U>(string eventType, CoCallback<T, U> handler){ add(eventType, handler); }

	public static void CoRemoveListener(string eventType, CoCallback handler){ remove(eventType, handler); }

	public static void CoBroadcast(string eventType){
		start(get<CoCallback>(eventType), l => ((CoCallback)l)());
	}
	public static void CoBroadcast<T>(string eventType, T arg1){
		start(get<CoCallback<T>>(eventType), l => ((CoCallback<T>)l)(arg1));
	}
	public static void CoBroadcast<T, U>(string eventType, T arg1, U arg2){
		start(get<CoCallback<T, U>>(eventType), l => ((CoCallback<T, U>)l)(arg1, arg2));
	}
}
