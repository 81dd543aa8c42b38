/*
 * Adds attack movement to ordinary monsters on top of MobMovement. While the monster has HP, a
 * coroutine checks every 0.1 s. While the monster is attacking, it starts a short coroutine that
 * turns the monster toward the player for as long as isCasting is set. AttackCastingOn and
 * AttackCastingOff set that flag. Type 1 of the casting-off then dashes forward 0.3 s at speed 20,
 * about 6 units. Type 2 moves the monster onto the player's position. Both types end by clearing
 * isAttacking, which lets CheckMonsterState go back to trace.
 */
using System.Collections;
using UnityEngine;

public class MobNormalSkillCtrl : MonoBehaviour
{
    MobMovement mobMovement;
    Transform playerTr;
    public Transform mobTr;
    float moveLeftTime;
    float moveTime = 0.3f;
    float speed = 20;

    void Start()
    {
        mobMovement = gameObject.GetComponent<MobMovement>();
        mobTr = gameObject.GetComponent<Transform>();
        playerTr = GameObject.FindWithTag("PLAYER").GetComponent<Transform>();
        StartCoroutine(MobAttackCheck());
    }

    IEnumerator MobAttackCheck()
    {
        while (mobMovement.currHp >0)
        {
            if (mobMovement.isAttacking == true)
            {
                // A new look coroutine is started on every 0.1 s tick while attacking. Each one
                // ends on its first check where isCasting is false.
                StartCoroutine(LookAtPlayer());
            }
            yield return new WaitForSeconds(0.1f);
        }
}
    IEnumerator LookAtPlayer()
    {
        while (mobMovement.isCasting == true)
        {
            mobTr.LookAt(playerTr);
            yield return new WaitForSeconds(0.01f);
        }
    }

    void AttackCastingOn()
    {
        mobMovement.isCasting = true;
    }

    void AttackCastingOff(int type)
    {
        if (type == 1)
        {
            mobMovement.isCasting = false;
            StartCoroutine(FowardVector());
        }
        else if(type == 2)
        {
            mobTr.position = playerTr.position;
            mobMovement.isCasting = false;
            mobMovement.isAttacking = false;
        }
    }

    IEnumerator FowardVector()
    {
        // The timer is refilled at the start of each dash, so a new dash always runs for the full
        // 0.3 s.
        moveLeftTime = moveTime;
        while (moveLeftTime > 0)
        {
            moveLeftTime -= Time.deltaTime;
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
            if (moveLeftTime <= 0)
            {
                moveLeftTime = 0;
                // Clearing isAttacking when the dash ends lets CheckMonsterState choose trace
                // again.
                mobMovement.isAttacking = false;
                StopCoroutine(FowardVector());
            }
            yield return new WaitForSeconds(0.01f);
        }
    }
}
