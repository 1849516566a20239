/*
 * On a 2D collision, this hands one object from the base class's listObject to the game manager
 * for a decal and destruction. It then spawns a small explosion tinted with the player's colour
 * and destroys itself.
 */
using Paradigm;
using UnityEngine;

public class HitDecal : TriggerView2D
{
    public GameObject smallExplosion;

    protected override void OnCollisionEnter2D(Collision2D collision)
    {
        base.OnCollisionEnter2D(collision);

        // The loop starts at the last entry, but the break means only that entry is handled. If
        // the list is empty, nothing happens and this object survives.
        for (int i = listObject.Count - 1; i >= 0; i--)
        {
            // The decal needs a contact point, but the destroy call runs even without one.
            if (collision.contacts.Length > 0)
            {
                MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.HitDecal(listObject[i], collision.contacts[0].point);
            }

            MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.HitDestroy(listObject[i]);

            if (smallExplosion)
            {
                GameObject explode = Instantiate(smallExplosion, transform.position, Quaternion.identity);
                // The explosion prefab needs a HierarhyColor component, or GetComponent returns
                // null here.
                explode.GetComponent<HierarhyColor>().SwithcColor(MonoBehaviourSingleton<PlayerController>.Instance.GetColor());
                Destroy(explode, 3F);
            }

            Destroy(gameObject);
            break;
        }
    }
}
