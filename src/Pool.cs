using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dallevex.Generic;
using Object = UnityEngine.Object;

public class Pool : MonoBehaviour
{
	public List<GameObject> gosToSpawn;
	
	public int eachTowerAmount;
	public List<GameObject> instantiatedGos;
	
	// Use this for initialization
	void Start () 
	{
		// Pre-creates eachTowerAmount inactive copies of every prefab under this object, so 3
		// prefabs with 5 each give 15 pooled objects.
		foreach (GameObject go in gosToSpawn)
		{
			for (int i = 0; i < eachTowerAmount; i++)
			{
				GameObject spawnedGO = Instantiate(go, Vector3.zero, Quaternion.identity);
				spawnedGO.transform.parent = gameObject.transform;
				spawnedGO.SetActive(false);
				instantiatedGos.Add(spawnedGO);
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
	
	}

	public GameObject spawnRandomGo(Vector2 pos)
	{
		// Picks only among inactive objects, so an object already in play is never moved. With all
		// of them in play, the pool grows by a copy of a random prefab.
		var inactiveGos = instantiatedGos.Where(x => !x.activeSelf).ToList();
		if (inactiveGos.Count == 0)
		{
			GameObject spawnedGO = Instantiate(gosToSpawn.GetRandom(), Vector3.zero, Quaternion.identity);
			spawnedGO.transform.parent = gameObject.transform;
			instantiatedGos.Add(spawnedGO);
			inactiveGos.Add(spawnedGO);
		}
		var chosenGO = inactiveGos.GetRandom();
		chosenGO.transform.position = pos;
		chosenGO.SetActive(true);
		return chosenGO;
	}

	public void despawnAll()
	{
		foreach (var spawnedGO in instantiatedGos)
		{
			spawnedGO.SetActive(false);
		}
	}
}
