// Stand-in for the NotificationCenter script asset: posting sends the named message, with a Notification
// carrying the data, to every live observer of that name. One centre per world.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NotificationCenter
{
    readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

    public static NotificationCenter DefaultCenter { get { return ThirdPartyRunner.Get().notifications; } }

    public void AddObserver(Component observer, string name)
    {
        List<Component> list;
        if (!observers.TryGetValue(name, out list)) observers[name] = list = new List<Component>();
        if (!list.Contains(observer)) list.Add(observer);
    }

    public void PostNotification(Component aSender, string aName) { PostNotification(aSender, aName, null); }

    public void PostNotification(Component aSender, string aName, Hashtable aData)
    {
        List<Component> list;
        if (!observers.TryGetValue(aName, out list)) return;
        list.RemoveAll(o => o == null);
        Notification note = new Notification(aData);
        foreach (Component o in list.ToArray())
            if (o != null) o.SendMessage(aName, note, SendMessageOptions.DontRequireReceiver);
    }

    public class Notification
    {
        public Hashtable data;
        public Notification(Hashtable aData) { data = aData; }
    }
}
