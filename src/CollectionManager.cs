/*
 * Keeps a single persistent manager that shows which monsters in the collection have been found
 * and pays out their collection rewards. Start hides every slot behind its black image, then one
 * second later matches saved collection entries from DataManager against the slots by monster
 * name. AddCollectionButton saves a new find and flags its slot as new. CollectionReward pays the
 * stored coin reward, zeroes it in the save, spawns the monster and refreshes the slots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Collect
{
    /// <summary>
    /// One UI slot; mobName is the key matched against saved collection entries.
    /// </summary>
    public Image blackImg;
    public Button btn;
    public Image imgTheNew;
    public string mobName;
}

public class CollectionManager : MonoBehaviour
{
    public static CollectionManager instance;

    private DataManager dataMgr;
    private PaymentManager payMgr;
    private MobCollectionSpawnCtrl spawn;
    private popupAcquireCtrl acquire;
    public List<Collect> collect = new List<Collect>();

    /// <summary>
    /// The first instance becomes the singleton and survives scene loads; any later copy destroys
    /// its own GameObject.
    /// </summary>
    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        // A copy that Awake destroyed sets nothing up.
        if (instance != this)
        {
            return;
        }

        acquire = popupAcquireCtrl.instance;
        payMgr = PaymentManager.instance;
        dataMgr = DataManager.instance;
        spawn = GameObject.Find("collectionMobSpawn").GetComponent<MobCollectionSpawnCtrl>();

        for (int j = 0; j < collect.Count; j++)
        {
            collect[j].blackImg.enabled = true;
            collect[j].btn.enabled = false;
            collect[j].imgTheNew.enabled = false;
        }

        // The slots are reconciled with saved data one second after this lock-down.
        Invoke("MyCollectionCheck", 1f);
    }

    public void AddCollectionButton(int number, string monsterName)
    {
        DataManager.instance.SaveCollection(number, monsterName);

        // Every slot whose mobName matches is enabled, so duplicate names all light up; the black
        // image is left as it is.
        for(int i = 0; i < collect.Count; i++)
        {
            if (collect[i].mobName == monsterName.ToString())
            {
                collect[i].btn.enabled = true;
                collect[i].imgTheNew.enabled = true; 
            }
        }
    }

    public void CollectionReward(string monsterName)
    {
        int num = dataMgr.myCollection.Count;

        // A saved Reward of 0 means the reward was already taken, so the popup is told that; a
        // nonzero reward also counts toward MasterCollector.
        for (int i = 0; i < num; i++)
        {
            if (dataMgr.myCollection[i].NAME == monsterName.ToString())
            {
                int reward = dataMgr.myCollection[i].Reward;

                if (reward == 0)
                {                    
                    popupAcquireCtrl.instance.CollectionNameCheck(monsterName, true);
                }
                else
                {
                    popupAcquireCtrl.instance.CollectionNameCheck(monsterName, false);
                    GPG_Manger.instance.MasterCollector(1);
                }

                payMgr.CoinCountSave(reward);
                acquire.RewardCoinView(reward);
                // Writing 0 into entry i means a later claim for this name pays 0 coins.
                dataMgr.SaveCollectionReward(0, i);

                // The spawn controller is given the save index i, not a slot index.
                spawn.CollectionMobSpawn(i);
            }
        }

        MyCollectionCheck();
    }

    private void MyCollectionCheck()
    {
        int num = dataMgr.myCollection.Count;

        for (int i = 0; i < collect.Count; i++)
        {
            string savedName = dataMgr.myCollection[i].NAME.ToString();

            for (int j = 0; j < num; j++)
            {
                string slotName = collect[j].mobName.ToString();

                // A matching slot with Reward 0 is fully revealed; a nonzero reward keeps the
                // black image and shows the new marker until claimed.
                if(savedName == slotName)
                {
                    if (dataMgr.myCollection[i].Reward == 0)
                    {
                        collect[j].blackImg.enabled = false;
                        collect[j].btn.enabled = true;
                        collect[j].imgTheNew.enabled = false;
                    }
                    else
                    {
                        collect[j].blackImg.enabled = true;
                        collect[j].btn.enabled = true;
                        collect[j].imgTheNew.enabled = true;
                    }
                }
            }            
        }
    }
}
