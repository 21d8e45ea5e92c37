using UnityEngine; //Enables to use all of the standard Unity functions
using System.Collections; //Enables to use such stuff as IEnumarator
using System.Collections.Generic; //Enables to use such stuff as Dictionary

public class CameraShakeCaller : MonoBehaviour
{
    //Holds the durataion time of the camera 
    public float ProjectileShakeDuration = 0.08f;

    //Holds the amount of the camera shake
    public float ProjectileShakeAmount = 0.1f;

    /// <summary>
    /// Starts one shake when this object starts by overwriting the shared statics; a later caller
    /// replaces earlier values.
    /// </summary>
    void Start()
    {
        //Pass the variables for the shake duration and the shake amount to the camera shake on start
        //So then you don't need to edit those valiables in the Projectile Shake script
        CameraShake.shakeDuration = ProjectileShakeDuration;
        CameraShake.shakeAmount = ProjectileShakeAmount;
    }

    void Update()
    {
    }

}
