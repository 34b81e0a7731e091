/*
 * Caches the object's Animator on each enable so that playFire can set its "fire" trigger.
 */
using UnityEngine;

public class playCannonFire : MonoBehaviour
{
    Animator anim;
    void OnEnable()
    {
        anim = gameObject.GetComponent<Animator>();
    }

    public void playFire()
    {
        anim.SetTrigger("fire");
    }
}
