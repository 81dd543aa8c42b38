/*
 * Hands the current stage number to the attached Animator once at start through the isStageNum
 * integer, so the Animator's transitions can branch on it.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]

public class MovingStageCtrl : MonoBehaviour
{
    Animator stageCamAnim;
    int stageNumber;

    // Use this for initialization
    void Start()
    {
        stageCamAnim = gameObject.GetComponent<Animator>();
        stageNumber = GameManager.instance.stageNum;

        StageCamAnimCheck(stageNumber);
    }

    void StageCamAnimCheck(int num)
    {
        stageCamAnim.SetInteger("isStageNum", num);
    }
}
