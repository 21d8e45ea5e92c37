using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;


/// <summary>
/// Slides every child of this object across the screen once per Show call. Start records each
/// child's rest position with x swapped for -2000 and 2000, parks each child at the left end, and
/// disables the component. Show resets the progress and enables Update, which moves each child
/// along its own curve using unscaled time until progress passes 1.
/// </summary>
public class BonusEffectController : MonoBehaviour
{


    static BonusEffectController instance;
    public static BonusEffectController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType<BonusEffectController>();
            }

            return instance;
        }
    }

    Transform[] childs;
    public AnimationCurve[] anims;
    Vector3[] posR;
    Vector3[] posL;

    public float speed = 1f;
    // Use this for initialization
    void Start()
    {
        List<Text> texts = UnityProxy.FindComponents<Text>(gameObject);
        if (texts != null)
        {
            LanguageHelper.AddonTMPUGUI(texts);
        }
        childs = new Transform[transform.childCount];
        posR = new  Vector3[transform.childCount];
        posL = new Vector3[transform.childCount];

        for (int i = 0; i < childs.Length; i++)
        {
            childs[i] = transform.GetChild(i);
            posR[i] = childs[i].localPosition;
            posL[i] = posR[i];
            posR[i].x = 2000;
            posL[i].x = -2000;
            childs[i].localPosition = posL[i] ;
        }
        enabled = false;
    }

    void Update()
    {

        factor += Time.unscaledDeltaTime*speed;
        for (int i = 0; i < childs.Length; i++)
        {
            // anims needs at least one curve per child, since curve i drives child i; unscaled
            // time keeps the slide running while timeScale is 0.
            childs[i].transform.localPosition = Vector3.Lerp(posL[i], posR[i], anims[i].Evaluate(factor));
        }
        if (factor > 1f)enabled = false;
    }

    float factor;
    public void Show()
    {
        factor = 0;
        enabled = true;
    }
}
