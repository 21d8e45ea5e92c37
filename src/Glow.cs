using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Has no behaviour; both methods are empty.
/// </summary>
public class Glow : MonoBehaviour
{
    void Start ()
    {
        
    }
	
	// Update is called once per frame
	void Update ()
    {
      
    }
}
