using UnityEngine; //Enables to use all of the standard Unity functions
using System.Collections; //Enables to use such stuff as IEnumarator
using System.Collections.Generic; //Enables to use such stuff as Dictionary

public class CameraShakeProjectile : MonoBehaviour
{
    //Holds the camera animator
    public Animator CamerShakeAnimator;

    void Start()
    {
    }

    void Update()
    {
    }

    //Trigger the camera shake animation
    public void ShakeCamera()
    {
        // The animator needs a trigger parameter with exactly this name.
        CamerShakeAnimator.SetTrigger("CameraShakeTrigger");
    }


}
