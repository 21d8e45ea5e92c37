/*
 * Destroys its GameObject once deathtimer seconds of scaled game time have passed.
 */
using UnityEngine;

public class destroyMe : MonoBehaviour
{

    public float deathtimer = 10;
    float timer;

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= deathtimer)
        {
            Destroy(gameObject);
        }
    }
}
