/*
 * At start, registers this GameObject as the wheel object on the hamster click listener taken from
 * ScriptPool.
 */
using UnityEngine;

public class HamsterWheelManager : MonoBehaviour
{
    private ClickListener cl;
    private HamsterRunAnimationTrigger hamAniCont;

    void Start()
    {
        cl = ScriptPool.GetHamsterCL();
        hamAniCont = ScriptPool.GetInstance().hamsterAnimationController;
        cl.hwheelGo = gameObject;
    }

    void Update()
    {

    }
}
