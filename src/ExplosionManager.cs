/*
 * Keeps a ring buffer of thirty Explosion objects so explosions are reused rather than created for
 * each call. Start fills the buffer with the scene's firstExplosion plus clones parented under
 * this object, initialising each one. ShowExplosion optionally plays a sound, then takes the next
 * buffer slot and shows that explosion at the given point.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ExplosionManager : MonoBehaviour
{
    int buforLength = 30;
    Explosion[] explosionsBufor;
    int buforIndex = 0;

    public GameObject firstExplosion;

    static ExplosionManager instance;
    public static ExplosionManager Instance
    {
        get
        {
            // The scene instance is looked up on first access and cached; if none is found, the
            // error is logged and null is returned.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(ExplosionManager)) as ExplosionManager;
                if (instance == null)
                    Debug.LogError("[GalmeLor] ExplosionManager not found!");
            }
            return instance;
        }
    }

    void Start()
    {
        List<Text> retrievedList = UnityProxy.FindComponents<Text>(this.gameObject);
        if (retrievedList != null)
            LanguageHelper.AddonTMPUGUI(retrievedList);
        explosionsBufor = new Explosion[buforLength];
        // Deactivating the template before cloning makes every clone start inactive as well.
        firstExplosion.SetActive(false);     
        for (int i = 0; i < explosionsBufor.Length; i++)
        {
            if (i == 0)
                explosionsBufor[i] = firstExplosion.GetComponent<Explosion>();
            else
            {
                Transform newExpl = Instantiate(firstExplosion).transform;
                newExpl.parent = transform;
                explosionsBufor[i] = newExpl.GetComponent<Explosion>();
            }
            explosionsBufor[i].Init();
        }
    }

    Explosion GetExplosion()
    {
        // The index wraps to slot zero at the end, so the 31st call reuses the first explosion
        // even if it is still playing.
        if (buforIndex >= explosionsBufor.Length)
            buforIndex = 0;
        return explosionsBufor[buforIndex++];
    }

    /// <summary>
    /// Shows the explosion.
    /// </summary>
    /// <param name="pos">Position.</param>
    /// <param name="soundVolume">Sets the sound volume (if equals 0 then no sound).</param>
    public void ShowExplosion(Vector3 pos, float soundVolume)
    {
        if(soundVolume > 0)
            FallingBallSfxManager.Instance.PlaySound(FallingBallSfxManager.ClipType.explosion, soundVolume);
        GetExplosion().Show(pos);
    }
}
