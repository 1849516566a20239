/*
 * Keeps an explosion template inactive and, on request, spawns short-lived active copies of it
 * offset from this object's position.
 */
using UnityEngine;

public class ExplosionSouls : MonoBehaviour 
{
  	public GameObject exaplosionPrefab;
  	public float delayDestroy = 1.5F;

  	private void Awake()
  	{
  		if (!exaplosionPrefab)
  		{
  			return;
  		}

  		exaplosionPrefab.SetActive(false);
  	}
  
  	public void Explosion(Vector3 dir)
  	{
  		if (!exaplosionPrefab)
  		{
  			return;
  		}
  
  		GameObject obj = Instantiate(exaplosionPrefab, transform.position + dir, Quaternion.identity);
  		obj.SetActive(true);
  		// Each copy is removed after delayDestroy seconds, which is 1.5 by default.
  		Destroy(obj, delayDestroy);
  	}
}
