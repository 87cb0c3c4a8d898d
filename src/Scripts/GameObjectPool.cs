/*
 * Preallocates a fixed number of inactive prefab instances and hands them out in order. Clear
 * deactivates them all and starts again from the first.
 */
using System;
using UnityEngine;

[Serializable]
public class GameObjectPool
{
    private GameObject[] objects;

    private int currentIndex;

    public GameObjectPool(GameObject prefab, int size)
    {
        objects = new GameObject[size];
        for (int i = 0; i < this.objects.Length; i++)
        {
            this.objects[i] = (GameObject)UnityEngine.Object.Instantiate(prefab);
            this.objects[i].SetActiveRecursively(false);
        }
    }

    public virtual GameObject GetObject()
    {
        // Once every instance has been handed out, it logs a message and returns null instead of
        // growing. For example, a pool of size 3 returns null on the fourth call.
        if (this.currentIndex == this.objects.Length)
        {
            Debug.Log("GameObjectPool full!");
            return null;
        }

        GameObject result = this.objects[this.currentIndex++];
        result.SetActiveRecursively(true);
        return result;
    }

    public virtual void Clear()
    {
        for (int i = 0; i < this.objects.Length; i++)
        {
            this.objects[i].SetActiveRecursively(false);
        }

        this.currentIndex = 0;
    }
}
