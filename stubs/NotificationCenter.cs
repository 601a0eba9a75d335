// Stand-in for the NotificationCenter script: PostNotification calls the method of that name on each observer added for it.
using System.Collections.Generic;
using UnityEngine;

public class NotificationCenter
{
    static NotificationCenter center = new NotificationCenter();
    Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

    public static NotificationCenter DefaultCenter() { return center; }

    public void AddObserver(Component observer, string name)
    {
        if (!observers.ContainsKey(name)) observers[name] = new List<Component>();
        observers[name].Add(observer);
    }

    public void PostNotification(string name)
    {
        if (observers.TryGetValue(name, out List<Component> list))
            foreach (Component observer in list.ToArray()) observer.SendMessage(name);
    }
}
