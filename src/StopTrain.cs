/*
 * Both Unity hooks here are empty, so the component has no behaviour.
 */
using UnityEngine;

public class StopTrain : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

 

}
