/*
 * Holds a set of child sprite pieces with 2D rigidbodies that can be given a new sprite and
 * snapped back to their starting layout for reuse. Init must run before SetSprite or Reset, since
 * it fills the cached arrays.
 */
using UnityEngine;

public class GameOverParticle : MonoBehaviour {

    SpriteRenderer[] sprites;
    Vector3[] startLocalPos;
    Transform[] childs;
    Rigidbody2D[] childsRigid;
    [HideInInspector]
    public Transform trans;

    public void Init()
    {
        trans = transform;
        childs = new Transform[trans.childCount];
        startLocalPos = new Vector3[childs.Length];
        sprites = new SpriteRenderer[childs.Length];
        childsRigid = new Rigidbody2D[childs.Length];

        for (int i = 0; i < childs.Length; i++)
        {
            childs[i] = trans.GetChild(i);
            startLocalPos[i] = childs[i].localPosition;
            sprites[i] = childs[i].GetComponent<SpriteRenderer>();
            // Every child needs a Rigidbody2D, or the next line fails on a null component.
            childsRigid[i] = childs[i].GetComponent<Rigidbody2D>();
            childsRigid[i].interpolation = RigidbodyInterpolation2D.Interpolate;
        }
    }

    public void SetSprite(Sprite sprite)
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].sprite = sprite;
        }
    }

    public void Reset()
    {
        for (int i = 0; i < childs.Length; i++)
        {
            childsRigid[i].velocity = Vector2.zero;
            childsRigid[i].angularVelocity = 0;
            // Clearing velocities along with positions keeps pieces from carrying motion into the
            // next use.
            childs[i].localPosition = startLocalPos[i];
        }
    }
}
