// Stand-in for the porting SDK's Unity helper.
using System.Collections.Generic;
using UnityEngine;

public static class UnityProxy
{
    /// <summary>The T in the object and all its children, inactive ones too.</summary>
    public static List<T> FindComponents<T>(GameObject go) => new List<T>(go.GetComponentsInChildren<T>(true));

    /// <summary>Sets the local scale of the descendant with that name.</summary>
    public static void SetGameObjectLocalScaleTo(GameObject go, string name, float x, float y, float z)
    {
        foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            if (t.name == name)
                t.localScale = new Vector3(x, y, z);
    }
}
