/*
 * Repeatedly fires this object's child particle systems at random horizontal positions while the
 * object is active. Enable caches the children, activates the object and starts the loop coroutine
 * by name, so Disable can stop it by the same name. The loop waits an initial delay, then plays
 * each child in turn with a randomized pause between shots.
 */
using UnityEngine;
using System.Collections;

public class ResultPageParticleController : MonoBehaviour
{
    public float particleShootDelay = 0.5f;
    private ParticleSystem[] particles;
    private Transform[] particlesTrans;
    Vector3[] particlesTransStartPos;

    public void Enable()
    {
        // Children are read only on the first Enable, so children added later are not fired.
        if (particlesTrans == null)
        {
            particlesTrans = new Transform[transform.childCount];
            particlesTransStartPos = new Vector3[particlesTrans.Length];
            particles = new ParticleSystem[particlesTrans.Length];

            for (int i = 0; i < particlesTrans.Length; i++)
            {
                particlesTrans[i] = transform.GetChild(i);
                particlesTransStartPos[i] = particlesTrans[i].localPosition;
                particles[i] = particlesTrans[i].GetComponent<ParticleSystem>();
            }
        }
        gameObject.SetActive(true);
        StartCoroutine("ParticlesCor");
    }

    public void Disable()
    {
        StopCoroutine("ParticlesCor");
        gameObject.SetActive(false);
    }

    IEnumerator ParticlesCor()
    {
        yield return new WaitForSecondsRealtime(particleShootDelay);

        if (particles.Length == 0) {
            Debug.LogError ("[GalmeLor] particles.Length==0 !");
            yield break;
        }

        do {
            for (int i = 0; i < particles.Length; i++) {

                // Random.Range with int arguments excludes 4, so x is one of -6, -4, ... 6; for
                // example, a roll of -2 places the child at x = -4.
                particlesTransStartPos [i].x = Random.Range (-3, 4) * 2;
                particlesTrans [i].localPosition = particlesTransStartPos [i];

                particles [i].Play ();

                // With the default 0.5 s delay, each pause falls between 0.25 and 0.75 s of
                // unscaled time.
                yield return new WaitForSecondsRealtime (particleShootDelay * Random.Range(0.5f, 1.5f));
            }
        } while (this.gameObject.activeSelf);
    }
    
}
