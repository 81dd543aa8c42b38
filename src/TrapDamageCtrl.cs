/*
 * Trap that removes a fraction of the player's max HP on touch unless the player is invincible;
 * StartDamageTrapCheck must run first to find the player and the Animator.
 */
using UnityEngine;

public class TrapDamageCtrl : MonoBehaviour
{
    public bool trapTack;
    public bool trapCompas;

    public float damage;
    public SphereCollider sphere;

    PlayerMovement player;
    Animator anim;

    public void StartDamageTrapCheck()
    {
        player = GameObject.FindWithTag("PLAYER").GetComponent<PlayerMovement>();
        anim = GetComponent<Animator>();
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("PLAYER") && player.invincibility == false)
        {
            if (trapTack == true)
            {
                // damage is a fraction of max HP: 0.1 with 200 max HP removes 20, truncated to an
                // int.
                player.playerCurrHp -= (int)(player.playerMaxHp * damage);

                if (player.playerCurrHp <= 0)
                {
                    player.PlayerDie();
                }
                // The sphere stays disabled while the tack animation plays and is re-enabled by
                // TackCollCheck, invoked by name after one second.
                sphere.enabled = false;

                anim.SetBool("isTack", true);
                Invoke("TackCollCheck", 1f);
            }
            else if (trapCompas == true)
            {
                // The compass branch takes the same amount with no death check and no collider
                // pause.
                player.playerCurrHp -= (int)(player.playerMaxHp * damage);
            }
        }
    }

    void TackCollCheck()
    {
        sphere.enabled = true;

        anim.SetBool("isTack", false);
    }
}
