/*
 * Teleports the player to a random TRAPTELE-tagged object on contact, after StartTeleportCheck has
 * cached the player and those targets.
 */
using UnityEngine;

public class TrapTeleportCtrl : MonoBehaviour
{
    private PlayerMovement player;
    private TrapManager trapMgr;

    public GameObject[] teleport;

    private SphereCollider sphere;

    public void StartTeleportCheck()
    {
        player = GameObject.FindWithTag("PLAYER").GetComponent<PlayerMovement>();
        trapMgr = TrapManager.instance;
        sphere = GetComponent<SphereCollider>();

        // Targets are collected once here; objects tagged later are not included.
        teleport = GameObject.FindGameObjectsWithTag("TRAPTELE");
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("PLAYER"))
        {
            sphere.enabled = false;

            // The integer Random.Range excludes its upper bound, so ran is a valid index when at
            // least one target exists.
            int ran = Random.Range(0, teleport.Length);
            player.transform.position = teleport[ran].transform.position;
            SoundManager.instance.CharacterSoundPlay(2);

            // The collider stays off for one second so arriving on another trap cannot bounce the
            // player straight away.
            Invoke("Resettings", 1f);
        }
    }

    private void Resettings()
    {
        sphere.enabled = true;
    }
}
