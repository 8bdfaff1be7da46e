using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scene's notification hub: a posted name is sent with SendMessage to every live observer
/// registered for it. Objects registered for late load get "lateLoad" once, on the frame after
/// they registered, when every object of the scene has had its Start.
/// </summary>
public class BBNotificationServer : MonoBehaviour
{
	private static BBNotificationServer sharedInstance = null;
	/// <summary>
	/// Null when the scene has no server; none is ever created on demand.
	/// </summary>
	public static BBNotificationServer instance
	{
		get
		{
			if(sharedInstance == null)
			{
				sharedInstance = FindObjectOfType(typeof(BBNotificationServer)) as BBNotificationServer;
			}
			return sharedInstance;
		}
	}

	private Dictionary<string, List<GameObject>> observers = new Dictionary<string, List<GameObject>>();
	private List<GameObject> lateLoaders = new List<GameObject>();
	private List<int> lateLoadFrames = new List<int>();
	private int frameCount = 0;

	public void addObserver(GameObject observer, string notification)
	{
		List<GameObject> list;
		if(!observers.TryGetValue(notification, out list))
		{
			list = new List<GameObject>();
			observers[notification] = list;
		}
		if(!list.Contains(observer))
		{
			list.Add(observer);
		}
	}

	public void postNotification(string notification)
	{
		List<GameObject> list;
		if(!observers.TryGetValue(notification, out list))
		{
			return;
		}
		list.RemoveAll(observer => observer == null);
		// A copy, since observers may register while they are notified.
		foreach(GameObject observer in list.ToArray())
		{
			if(observer != null)
			{
				observer.SendMessage(notification, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void registerForLateLoad(GameObject observer)
	{
		lateLoaders.Add(observer);
		lateLoadFrames.Add(frameCount);
	}

	void Update()
	{
		frameCount++;
		int i = 0;
		while(i < lateLoaders.Count)
		{
			if(lateLoadFrames[i] >= frameCount - 1)
			{
				i++;
				continue;
			}
			GameObject observer = lateLoaders[i];
			lateLoaders.RemoveAt(i);
			lateLoadFrames.RemoveAt(i);
			if(observer != null)
			{
				observer.SendMessage("lateLoad", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
