/*
 * At start, hands this object's wheel animator to the shared hamster animation controller from
 * ScriptPool.
 */
using UnityEngine;

public class WheelManager : MonoBehaviour
{
    public Animator animator;

    private HamsterRunAnimationTrigger hamAniCont;

    void Start()
    {
        hamAniCont = ScriptPool.GetInstance().hamsterAnimationController;
        hamAniCont.WheelAnimator = animator;
    }

    void Update()
    {

    }
}
