using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps inactive copies of each prefab for reuse, so levels spawn without creating objects.
/// </summary>
public class ObjectPool : MonoBehaviour
{
	public static ObjectPool instance;

	public GameObject[] objectPrefabs;
	// Copies made up front for each prefab, by index; defaultBufferAmount where none is given.
	public int[] amountToBuffer;
	public int defaultBufferAmount = 3;

	private List<GameObject>[] pooledObjects;
	private GameObject containerObject;

	void Awake()
	{
		instance = this;
		containerObject = new GameObject("Pooled");
		pooledObjects = new List<GameObject>[objectPrefabs.Length];
		for(int i = 0; i < objectPrefabs.Length; i++)
		{
			pooledObjects[i] = new List<GameObject>();
			int amount = defaultBufferAmount;
			if(amountToBuffer != null && i < amountToBuffer.Length)
			{
				amount = amountToBuffer[i];
			}
			for(int n = 0; n < amount; n++)
			{
				GameObject obj = (GameObject)Instantiate(objectPrefabs[i]);
				obj.name = objectPrefabs[i].name;
				PoolObject(obj);
			}
		}
	}

	/// <summary>
	/// An inactive copy of the named prefab, activated. With none left, onlyPooled gives null,
	/// otherwise a new copy is made.
	/// </summary>
	public GameObject GetObjectForType(string objectType, bool onlyPooled)
	{
		for(int i = 0; i < objectPrefabs.Length; i++)
		{
			if(objectPrefabs[i].name != objectType)
			{
				continue;
			}
			if(pooledObjects[i].Count > 0)
			{
				GameObject pooledObject = pooledObjects[i][0];
				pooledObjects[i].RemoveAt(0);
				pooledObject.transform.parent = null;
				pooledObject.SetActive(true);
				return pooledObject;
			}
			if(!onlyPooled)
			{
				GameObject obj = (GameObject)Instantiate(objectPrefabs[i]);
				obj.SetActive(true);
				return obj;
			}
			break;
		}
		return null;
	}

	/// <summary>
	/// Deactivates the object and keeps it for the prefab of the same name; other objects are
	/// left alone.
	/// </summary>
	public void PoolObject(GameObject obj)
	{
		for(int i = 0; i < objectPrefabs.Length; i++)
		{
			if(objectPrefabs[i].name == obj.name)
			{
				obj.SetActive(false);
				obj.transform.parent = containerObject.transform;
				pooledObjects[i].Add(obj);
				return;
			}
		}
	}
}
