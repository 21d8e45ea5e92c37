/*
 * Init caches the transform and child particle systems and must run before Show, which drops the
 * point one unit, restarts every system and activates the object.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
    ParticleSystem[] ps;
    Transform trans;

    public void Init()
    {
        trans = transform;
        ps = GetComponentsInChildren<ParticleSystem>();
    }

    public void Show(Vector3 pos)
    {
        pos.y--;
        trans.position = pos;
        for (int i = 0; i < ps.Length; i++)
        {
            ps[i].Clear();
            ps[i].Play(); 
        }
        gameObject.SetActive(true);
    }
}
