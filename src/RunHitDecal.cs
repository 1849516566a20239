/*
 * Launches decal rigidbodies with random impulses and recolours them with the player's colour.
 */
using Paradigm;
using UnityEngine;
using System.Collections.Generic;

public class RunHitDecal : MonoBehaviour
{
    public List<Rigidbody2D> listDecal;
    public float power = 2.5f;

    public void StartRunDecak(int counter = 0)
    {
        for (int i = 0; i < listDecal.Count; i++) 
        {
            // Only the first counter decals fire: 0 fires none, and a count above the list size
            // fires all.
            if(counter > i)
            {
                listDecal[i].gameObject.SetActive(true); 
                // x is 1 to 2 times power (2.5 to 5 at the default); Random.Range(-1, 4) is the
                // int overload, so y is -1 to 3.
                Vector2 forse = new Vector2(Random.Range(1f, 2f) * power, Mathf.CeilToInt(Random.Range(-1, 4))); 
                listDecal[i].AddForce(forse, ForceMode2D.Impulse);
                listDecal[i].GetComponent<HierarhyColor>().SwithcColor(MonoBehaviourSingleton<PlayerController>.Instance.GetColor());
            } 
        }        
    }
}
