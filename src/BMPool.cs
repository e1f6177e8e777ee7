using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses objects made from prefabs: GetItem hands out an abandoned object of that prefab, or a
/// new one, under the given parent; Abandon hides it for the next GetItem.
/// </summary>
public static class BMPool
{
    private static Dictionary<GameObject, string> prefabOf = new Dictionary<GameObject, string>();
    private static List<GameObject> abandoned = new List<GameObject>();

    public static GameObject GetItem(string prefabName, Transform parent)
    {
        abandoned.RemoveAll(o => o == null);
        GameObject item = abandoned.Find(o => prefabOf[o] == prefabName);
        if (item != null)
        {
            abandoned.Remove(item);
            item.transform.SetParent(parent, false);
        }
        else
        {
            item = Object.Instantiate(Resources.Load(prefabName) as GameObject, parent);
            prefabOf[item] = prefabName;
        }

        item.SetActive(true);
        return item;
    }

    public static void Abandon(GameObject item)
    {
        item.SetActive(false);
        abandoned.Add(item);
    }
}
