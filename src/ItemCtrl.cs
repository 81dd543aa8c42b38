/*
 * Pickup that applies one of five player effects chosen by itemType, hiding on touch, after five
 * seconds, or when the wave is cleared.
 */
using UnityEngine;

public class ItemCtrl : MonoBehaviour
{
    public int itemType;

    float dropTime = 5f;

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("PLAYER"))
        {
            // Hides before applying the effect; an itemType outside 0 to 4 is still hidden but
            // applies nothing.
            this.gameObject.SetActive(false);

            if (itemType == 0)
            {
                coll.GetComponent<PlayerMovement>().ItemHpType();
            }
            else if (itemType == 1)
            {
                coll.GetComponent<PlayerMovement>().ItemPwType();
            }
            else if (itemType == 2)
            {
                coll.GetComponent<PlayerMovement>().ItemSpType();
            }
            else if (itemType == 3)
            {
                coll.GetComponent<PlayerMovement>().ItemClType();
            }
            else if (itemType == 4)
            {
                coll.GetComponent<PlayerMovement>().ItemMaxHpType();
            }
            // Each hide resets the timer so a reactivated item gets the full five seconds.
            dropTime = 5f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        dropTime -= Time.deltaTime;

        // Type 4 never times out and leaves only on pickup or wave clear.
        if (dropTime < 0f && itemType != 4)
        {
            this.gameObject.SetActive(false);
            dropTime = 5f;
        }

        if (GameManager.instance.waveClear)
        {
            this.gameObject.SetActive(false);
            dropTime = 5f;
        }
    }
}
