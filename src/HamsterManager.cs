/*
 * At start, hands this object's hamster animator, face picker and speed lines to the shared
 * animation controller from ScriptPool, and shows face 0.
 */
using UnityEngine;

public class HamsterManager : MonoBehaviour
{
    public Animator hamsterAnimator;
    public FacePicker facePicker;
    public GameObject speedLines;

    private HamsterRunAnimationTrigger hamAniCont;

    void Start()
    {
        hamAniCont = ScriptPool.GetInstance().hamsterAnimationController;
        hamAniCont.hamsterAnimator = hamsterAnimator;
        hamAniCont.facePicker = facePicker;

        facePicker.ChooseFace(0);

        hamAniCont.speedLines = speedLines;
    }

    void Update()
    {

    }
}
