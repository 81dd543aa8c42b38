/*
 * Loads and saves the player's persistent game data: six JSON documents stored encrypted in a
 * hidden folder under Application.persistentDataPath. At start, each document is read from disk if
 * its file exists. Otherwise it is downloaded once from dataServiceURL, encrypted, written to
 * disk, and then read back through the same reader. Each reader decrypts its file, parses it into
 * typed records and sets its own ready flag, and IsGameSettingLoadCheck polls those six flags and
 * raises OnJsonLoad once all are set. Every Save method edits the in-memory record, serializes the
 * whole object or list, encrypts it with AESKey and overwrites the matching file.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.IO;

public class DataManager : MonoBehaviour
{
	/// <summary>
	/// The shared instance assigned by the first Awake; other code reaches the loaded data and the
	/// Save methods through it.
	/// </summary>
	public static DataManager instance = null;

    /// <summary>
    /// Filled by myParsingJsonCharacter. PurchaseCharacter and Enchant edit entries in place and
    /// rewrite the whole list to the character file.
    /// </summary>
    public List<CharacterList> myChr = new List<CharacterList>();
    public List<MonsterList> mobList = new List<MonsterList>();
    /// <summary>
    /// The full collection list read from the CTL file. SaveCollection looks names up here and
    /// writes to the same index in myCollection.
    /// </summary>
    public List<Collection> collection = new List<Collection>();
    /// <summary>
    /// The player's collection progress from the MCTL file. It must list entries in the same order
    /// as collection and have at least as many, because SaveCollection pairs the two lists by
    /// index.
    /// </summary>
    public List<Collection> myCollection = new List<Collection>();

    /// <summary>
    /// Built by UserAssetsInfo. Every SaveUser method writes this whole object back, so it must be
    /// loaded before any of them runs.
    /// </summary>
    public User myAssets;
    public List<QuestList> questList = new List<QuestList>();
    /// <summary>
    /// Nothing in this class adds entries here; PackagePurchaseLog only overwrites the entries that
    /// already exist.
    /// </summary>
    public List<LogList> logList = new List<LogList>();
    public TimeList myTimeList;

    
    /// <summary>
    /// Working buffers, one per file. Each holds plain or encrypted text depending on which step
    /// assigned it last, so none can be read as a cache of the file.
    /// </summary>
    private string MyJsonString;
    private string MyAssetString;
    private string CollectionString;
    private string MyCollectionString;
    private string TimeListString;
    private string MyQuestString;
    private string LogListString;

    /// <summary>
    /// Panel that NetworkChecking shows while the device reports no connection;
    /// MyInformationAllLoad hides it first.
    /// </summary>
    public GameObject missURL;
    /// <summary>
    /// Base address; each downloader appends its own script path plus /exec.
    /// </summary>
    public string dataServiceURL = "https://script.google.com/macros/s";

    /// <summary>
    /// Hold the last parsed or serialized JSON for each document; nothing reads them after the
    /// parse or save step that assigned them.
    /// </summary>
    private JsonData myJson;
    private JsonData myAssetJson;
    private JsonData collectionJson;
    private JsonData myCollectionJson;
    private JsonData myTimeJson;
    private JsonData myQuestJson;
    private JsonData myLogListJson;
    

        /// <summary>
        /// Ready flags, one per file. Each is set only by its parser after every entry has been
        /// parsed without an exception, and IsGameSettingLoadCheck waits for all six.
        /// </summary>
        private bool isMyAssets = false;
        private bool isMyChr = false;
        private bool isCollection = false;
        private bool isMyQuest = false;
        private bool isMyCollection = false;
        private bool isMyTimeList = false;

        /// <summary>
        /// Public signal that all six documents are in memory. NetworkChecking stops polling once
        /// it becomes true.
        /// </summary>
        public bool OnJsonLoad = false;

        /// <summary>
        /// IsGameSettingLoadCheck loops only while this is true. ResourceLoadStart sets it before
        /// starting that check.
        /// </summary>
        private bool OnLoaded = false;

        /// <summary>
        /// The key passed to every Encrypt and Decrypt call in this class, so all six files are
        /// written and read with it.
        /// </summary>
        private string AESKey = "YOUR_AES_KEY";


        /// <summary>
        /// Registers the shared instance, keeps the object across scene loads, and starts loading
        /// during Awake, so the existing files are parsed before other objects reach Start.
        /// </summary>
        private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
        DontDestroyOnLoad(this.gameObject);
        MyInformationAllLoad();
    }

    // 구글시트 초기화 //

    public void MyInformationAllLoad()
    {
        // Starts with the offline panel hidden; NetworkChecking shows it again if there is no
        // connection.
        missURL.SetActive(false);

        // If the data folder is missing, none of the six files can exist, so every document will
        // be downloaded and NetworkChecking watches connectivity in the meantime.
        if(!Directory.Exists(Application.persistentDataPath + "/.CMReS2019Lannovel"))
        {
            OnLoaded = false;
            StartCoroutine(NetworkChecking());
            // Created before ResourceLoadStart so that the downloaders can open their files inside
            // it.
            Directory.CreateDirectory(Application.persistentDataPath + "/.CMReS2019Lannovel");
        }


        ResourceLoadStart();
    }

    /// <summary>
    /// Polls reachability every 0.01 s until OnJsonLoad is set. While the device is unreachable,
    /// missURL stays shown. The first time any connection is reported, carrier or local network,
    /// the panel is hidden and polling stops, so a later drop is not shown.
    /// </summary>
    IEnumerator NetworkChecking()
    {
        while (!OnJsonLoad)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                missURL.SetActive(true);
            }else if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                missURL.SetActive(false);
                break;
            }
            else
            {
                missURL.SetActive(false);
                break;
            }
            yield return new WaitForSeconds(0.01f);
        }
    }


    /// <summary>
    /// For each of the six files, starts either its reader or its downloader. StartCoroutine runs a
    /// coroutine up to its first yield at once, and the readers do all their work before yielding,
    /// so files already on disk are parsed before this method returns. Downloads finish in later
    /// frames and then start their reader.
    /// </summary>
    private void ResourceLoadStart()
    {

        //파일 체크전 데이터가 없으면 생성.
        string myAssetPath = Application.persistentDataPath + "/.CMReS2019Lannovel/UA2019Lannovel.json";
        string timeListPath = Application.persistentDataPath + "/.CMReS2019Lannovel/MST2019Lannovel.json";
        string myJsonStringPath = Application.persistentDataPath + "/.CMReS2019Lannovel/MCIF2019Lannovel.json";
        string collectionPath = Application.persistentDataPath + "/.CMReS2019Lannovel/CTL2019Lannovel.json";
        string myCollectionPath = Application.persistentDataPath + "/.CMReS2019Lannovel/MCTL2019Lannovel.json";
        string myQuestPath = Application.persistentDataPath + "/.CMReS2019Lannovel/MQL2019Lannovel.json";

        FileInfo myAssetFile = new FileInfo(myAssetPath);
        FileInfo timeListFile = new FileInfo(timeListPath);
        FileInfo myJsonStringFile = new FileInfo(myJsonStringPath);
        FileInfo collectionFile = new FileInfo(collectionPath);
        FileInfo myCollectionFile = new FileInfo(myCollectionPath);
        FileInfo myQuestFile = new FileInfo(myQuestPath);


        //유저 데이터// 
        if(myAssetFile.Exists)
        {
            StartCoroutine(UserAssets());
        }
        else
        {
            StartCoroutine(ResourceURLUserLoad());
        }
        //타임리스트//
        if (timeListFile.Exists)
        {
            StartCoroutine(MyTimeList());
        }
        else
        {

            StartCoroutine(ResourceURLTimeLoad());
        }
        //캐릭터리스트//
        if (myJsonStringFile.Exists)
        {
            StartCoroutine(MyCharacterList());
        }
        else
        {
            StartCoroutine(ResourceURLChrLoad());
        }
        //컬렉션수집//
        if (collectionFile.Exists)
        {
            StartCoroutine(CollectionList());
        }
        else
        {
            StartCoroutine(ResourceURLCollectLoad());
        }
        //내컬렉션수집//
        if (myCollectionFile.Exists)
        {
            StartCoroutine(MyCollectionList());
        }
        else
        {
            StartCoroutine(ResourceURLMyCollectLoad());
        }
        //유저퀘스트//
        if (myQuestFile.Exists)
        {
            StartCoroutine(MyQuestList());
        }
        else
        {
            StartCoroutine(ResourceURLQuestLoad());
        }
        // Set only after every load has been started, so the check below sees whatever flags the
        // synchronous readers have already set.
        OnLoaded = true;
        StartCoroutine(IsGameSettingLoadCheck());
    }



    //리소스 URL//

    IEnumerator ResourceURLUserLoad()
    {
        // Downloads the initial user document. If the request reports an error, nothing is written
        // and UserAssets never runs, so isMyAssets and OnJsonLoad stay false. The other five
        // downloaders follow this same pattern, each with its own script path, file and reader.
        string url = dataServiceURL + "/SCRIPT_ID_USER/exec";
        WWW www = new WWW(url);

        // Suspends the coroutine until the WWW request has completed or failed.
        yield return www;
        if (www.error == null)
        {
            // FileMode.Create creates the file or truncates it to empty. WriteAllText below then
            // replaces its content with the encrypted text.
            FileStream MyAssetFile = new FileStream(Application.persistentDataPath + "/.CMReS2019Lannovel/UA2019Lannovel.json", FileMode.Create, FileAccess.Write);
            MyAssetFile.Close();
            MyAssetString = www.text.ToString();
            // Stored encrypted, the same form UserAssets decrypts, so a downloaded file and a
            // saved file are read the same way.
            MyAssetString = AESWithJava.Con.Program.Encrypt(MyAssetString, AESKey);
            File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/UA2019Lannovel.json", MyAssetString);

            // Parses the file just written, so first launch and later launches go through the same
            // reader.
            StartCoroutine(UserAssets());
        }
    }
    IEnumerator ResourceURLTimeLoad()
    {
        // Fetches the timer document into the MST file and then runs MyTimeList.
        string url = dataServiceURL + "/SCRIPT_ID_TIME/exec";
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            FileStream TimeListFile = new FileStream(Application.persistentDataPath + "/.CMReS2019Lannovel/MST2019Lannovel.json", FileMode.Create, FileAccess.Write);
            TimeListFile.Close();
            TimeListString = www.text.ToString();
            TimeListString = AESWithJava.Con.Program.Encrypt(TimeListString, AESKey);
            File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/MST2019Lannovel.json", TimeListString);

            StartCoroutine(MyTimeList());
        }
    }
    IEnumerator ResourceURLChrLoad()
    {
        // Fetches the character document into the MCIF file and then runs MyCharacterList.
        string url = dataServiceURL + "/SCRIPT_ID_CHARACTER/exec";
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            FileStream MyCharacterFile = new FileStream(Application.persistentDataPath + "/.CMReS2019Lannovel/MCIF2019Lannovel.json", FileMode.Create, FileAccess.Write);
            MyCharacterFile.Close();
            MyJsonString = www.text.ToString();
            MyJsonString = AESWithJava.Con.Program.Encrypt(MyJsonString, AESKey);
            File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/MCIF2019Lannovel.json", MyJsonString);

            StartCoroutine(MyCharacterList());
        }
    }

    IEnumerator ResourceURLCollectLoad()
    {
        // Fetches the full collection document into the CTL file and then runs CollectionList.
        string url = dataServiceURL + "/SCRIPT_ID_COLLECTION/exec";
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            FileStream CollectionFile = new FileStream(Application.persistentDataPath + "/.CMReS2019Lannovel/CTL2019Lannovel.json", FileMode.Create, FileAccess.Write);
            CollectionFile.Close();
            CollectionString = www.text.ToString();
            CollectionString = AESWithJava.Con.Program.Encrypt(CollectionString, AESKey);
            File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/CTL2019Lannovel.json", CollectionString);

            StartCoroutine(CollectionList());
        }
    }

    IEnumerator ResourceURLMyCollectLoad()
    {
        // Fetches the player's collection document into the MCTL file and then runs
        // MyCollectionList.
        string url = dataServiceURL + "/SCRIPT_ID_MY_COLLECTION/exec";
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            FileStream MyCollectionFile = new FileStream(Application.persistentDataPath + "/.CMReS2019Lannovel/MCTL2019Lannovel.json", FileMode.Create, FileAccess.Write);
            MyCollectionFile.Close();
            MyCollectionString = www.text.ToString();
            MyCollectionString = AESWithJava.Con.Program.Encrypt(MyCollectionString, AESKey);
            File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/MCTL2019Lannovel.json", MyCollectionString);

            StartCoroutine(MyCollectionList());
        }
    }
    IEnumerator ResourceURLQuestLoad()
    {
        // Fetches the quest document into the MQL file and then runs MyQuestList.
        string url = dataServiceURL + "/SCRIPT_ID_QUEST/exec";
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            FileStream MyQuestFile = new FileStream(Application.persistentDataPath + "/.CMReS2019Lannovel/MQL2019Lannovel.json", FileMode.Create, FileAccess.Write);
            MyQuestFile.Close();
            MyQuestString = www.text.ToString();
            MyQuestString = AESWithJava.Con.Program.Encrypt(MyQuestString, AESKey);
            File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/MQL2019Lannovel.json", MyQuestString);

            StartCoroutine(MyQuestList());
        }
    }

    /// <summary>
    /// Checks every 0.1 s whether all six ready flags are set, then sets OnJsonLoad and ends.
    /// Downloads can finish in any order, so completion is found by polling rather than signalled
    /// by the last reader.
    /// </summary>
    IEnumerator IsGameSettingLoadCheck()
    {
        
        while (OnLoaded)
        {
            if (isMyAssets && isMyChr && isCollection && isMyQuest && isMyCollection && isMyTimeList)
            {
                OnJsonLoad = true;
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Reads and decrypts the user file, then builds myAssets. Parsing happens before the only
    /// yield, which just ends the coroutine.
    /// </summary>
    IEnumerator UserAssets()
    {
        //위치 가져오기//
        MyAssetString = System.IO.File.ReadAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/UA2019Lannovel.json");
        MyAssetString = AESWithJava.Con.Program.Decrypt(MyAssetString, AESKey);

        myAssetJson = JsonMapper.ToObject(MyAssetString);
        UserAssetsInfo(myAssetJson);

        yield return null;
    }

    void UserAssetsInfo(JsonData user)
    {
        // Every value is read as text and parsed: Coin and BestCoin with long.Parse,
        // QuitTimeSecond kept as a string, and the rest with int.Parse. A non-numeric value throws
        // here and leaves isMyAssets false. The keys match User's field names because the Save
        // methods write the object back with JsonMapper.ToJson.
        myAssets = new User(int.Parse(user["ID"].ToString()), long.Parse(user["Coin"].ToString()), int.Parse(user["Jewel"].ToString()),
            int.Parse(user["Meat"].ToString()), int.Parse(user["TotalScore"].ToString()), user["QuitTimeSecond"].ToString(), int.Parse(user["TotalKillCount"].ToString()), int.Parse(user["ComboQuest"].ToString()),
            int.Parse(user["SelectionID"].ToString()), int.Parse(user["StageClear"].ToString()), int.Parse(user["StageQuest"].ToString()), int.Parse(user["IsFirst"].ToString()),
            int.Parse(user["MonsterCut"].ToString()), int.Parse(user["StonePigCnt"].ToString()), int.Parse(user["GoldPigCnt"].ToString()), int.Parse(user["BestCombo"].ToString()),
            long.Parse(user["BestCoin"].ToString()), int.Parse(user["ADScount"].ToString()));
        isMyAssets = true;
    }

    IEnumerator MyTimeList()
    {
        TimeListString = System.IO.File.ReadAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/MST2019Lannovel.json");
        TimeListString = AESWithJava.Con.Program.Decrypt(TimeListString, AESKey);

        myTimeJson = JsonMapper.ToObject(TimeListString);
        TimeListInfo(myTimeJson);

        yield return null;
    }

    void TimeListInfo(JsonData time)
    {
        // Each countdown is stored as separate hour, minute and second parts. These keys must
        // match TimeList's field names, which SaveQuitTimeList writes back.
        int meatM = int.Parse(time["MeatTimeMin"].ToString());
        int meatS = int.Parse(time["MeatTimeSec"].ToString());
        int jewelH = int.Parse(time["FreeJewelHour"].ToString());
        int jewelM = int.Parse(time["FreeJewelMin"].ToString());
        int jewelS = int.Parse(time["FreeJewelSec"].ToString());
        int bufH = int.Parse(time["FreeBuffHour"].ToString());
        int bufM = int.Parse(time["FreeBuffMin"].ToString());
        int buffS = int.Parse(time["FreeBuffSec"].ToString());
        int rltH = int.Parse(time["FreeRouletteHour"].ToString());
        int rltM = int.Parse(time["FreeRouletteMin"].ToString());
        int rltS = int.Parse(time["FreeRouletteSec"].ToString());
        
        myTimeList = new TimeList(meatM, meatS, jewelH, jewelM, jewelS, bufH, bufM, buffS, rltH, rltM, rltS);
        isMyTimeList = true;
    }

    IEnumerator CollectionList()
    {
        CollectionString = System.IO.File.ReadAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/CTL2019Lannovel.json");
        CollectionString = AESWithJava.Con.Program.Decrypt(CollectionString, AESKey);

        collectionJson = JsonMapper.ToObject(CollectionString);
        CollectionParsingJsonInfo(collectionJson);

        yield return null;
    }

    void CollectionParsingJsonInfo(JsonData collect)
    {
        // Appends one Collection per array element without clearing the list first, so parsing a
        // second time would duplicate every entry.
        for (int i = 0; i < collect.Count; i++)
        {
            string number = collect[i]["Number"].ToString();
            string nameNum = collect[i]["NAME"].ToString();
            string rewardNum = collect[i]["Reward"].ToString();

            // The Collection constructor takes number first and name second, matching the argument
            // order here.
            collection.Add(new Collection(int.Parse(number), nameNum, int.Parse(rewardNum)));
        }
        isCollection = true;
    }

    IEnumerator MyCollectionList()
    {
        MyCollectionString = System.IO.File.ReadAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/MCTL2019Lannovel.json");
        MyCollectionString = AESWithJava.Con.Program.Decrypt(MyCollectionString, AESKey);

        myCollectionJson = JsonMapper.ToObject(MyCollectionString);
        MyCollectionParsingJsonInfo(myCollectionJson);

        yield return null;
    }

    void MyCollectionParsingJsonInfo(JsonData collect)
    {
        // Same parse as CollectionParsingJsonInfo, but fills myCollection, the list SaveCollection
        // and SaveCollectionReward edit.
        for (int i = 0; i < collect.Count; i++)
        {
            string number = collect[i]["Number"].ToString();
            string nameNum = collect[i]["NAME"].ToString();
            string rewardNum = collect[i]["Reward"].ToString();

            myCollection.Add(new Collection(int.Parse(number), nameNum, int.Parse(rewardNum)));
        }
        isMyCollection = true;
    }

    // 유저 데이터 저장//

    public void SaveUserIsFirst()
    {
        // IsFirst is cleared to 0 and the user file is rewritten right away.
        myAssets.IsFirst = 0;

        // The shared save step: serialize the whole User, encrypt it and overwrite the user file.
        // Every SaveUser method repeats it.
        myAssetJson = JsonMapper.ToJson(myAssets);
        this.MyAssetString = myAssetJson.ToString();
        MyAssetString = AESWithJava.Con.Program.Encrypt(MyAssetString, AESKey);
        File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/UA2019Lannovel.json", MyAssetString);
    }

    public void SaveUserCoinAssets(long coin)
    {
        // Coin is replaced, not added to. BestCoin grows only when the new total exceeds it. For
        // example, with BestCoin 500, saving 800 sets both to 800 and reports 800 to
        // HiddenAchievementBestCoin. A later save of 300 then changes only Coin.
        myAssets.Coin = coin;

        if(myAssets.BestCoin < coin)
        {
            myAssets.BestCoin = coin;
            GPG_Manger.instance.HiddenAchievementBestCoin(coin);
        }

        myAssetJson = JsonMapper.ToJson(myAssets);
        this.MyAssetString = myAssetJson.ToString();
        MyAssetString = AESWithJava.Con.Program.Encrypt(MyAssetString, AESKey);
        File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/UA2019Lannovel.json", MyAssetString);
    }

    public void SaveUserJewelAssets(int jewel)
    {
        myAssets.Jewel = jewel;

        myAssetJson = JsonMapper.ToJson(myAssets);
        this.MyAssetString = myAssetJson.ToString();
        MyAssetString = AESWithJava.Con.Program.Encrypt(MyAssetString, AESKey);
        File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/UA2019Lannovel.json", MyAssetString);
    }

    public void SaveUserMeatAssets(int meat)
    {
        // Meat is replaced by the caller's total; any adding or subtracting happens before the
        // call.
        myAssets.Meat = meat;//plus ,delete

        myAssetJson = JsonMapper.ToJson(myAssets);
        this.MyAssetString = myAssetJson.ToString();
        MyAssetString = AESWithJava.Con.Program.Encrypt(MyAssetString, AESKey);
        File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/UA2019Lannovel.json", MyAssetString);
    }

    public void SaveUserStonePigAssets(int stone)
    {
        // The argument is added, not assigned: a count of 3 plus 2 gives 5, and the new total 5 is
        // what HiddenAchievementStonePig receives.
        myAssets.StonePigCnt += stone;
        GPG_Manger.instance.HiddenAchievementStonePig(myAssets.StonePigCnt);
        
        myAssetJson = JsonMapper.ToJson(myAssets);
        this.MyAssetString = myAssetJson.ToString();
        MyAssetString = AESWithJava.Con.Program.Encrypt(MyAssetString, AESKey);
        File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/UA2019Lannovel.json", MyAssetString);
    }

    public void SaveUserGoldPigAssets(int gold)
    {
        // Adds to the running count the same way as SaveUserStonePigAssets and reports the new
        // total.
        myAssets.GoldPigCnt += gold;
        GPG_Manger.instance.HiddenAchievementGoldPig(myAssets.GoldPigCnt);

        myAssetJson = JsonMapper.ToJson(myAssets);
        this.MyAssetString = myAssetJson.ToString();
        MyAssetString = AESWithJava.Con.Program.Encrypt(MyAssetString, AESKey);
        File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/UA2019Lannovel.json", MyAssetString);
    }

    //맨 윗줄이 클리어 스테이지 스테이지 클리어가 0일 경우 스테이지 퀘 체크 시 Activeing 되어있음=> 죽어도 재시도로만 가능
    public void SaveUserStageClear(int stage)
    {
        // StageQuest always takes the given stage, while StageClear only grows. With StageClear 5,
        // saving 3 gives StageQuest 3 and StageClear 5, and SaveStageClear is not called.
        myAssets.StageQuest = stage;
        if (myAssets.StageClear < stage)
        {
            myAssets.StageClear = stage;
            GPG_Manger.instance.SaveStageClear(stage);
        }

        myAssetJson = JsonMapper.ToJson(myAssets);
        this.MyAssetString = myAssetJson.ToString();
        MyAssetString = AESWithJava.Con.Program.Encrypt(MyAssetString, AESKey);
        File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/UA2019Lannovel.json", MyAssetString);
    }

    public void SaveUserSelectCharacterID(int chrID)
    {
        // Stored as an int here, while Enchant matches characters through the separate selectID
        // string.
        myAssets.SelectionID = chrID;

        myAssetJson = JsonMapper.ToJson(myAssets);
        this.MyAssetString = myAssetJson.ToString();
        MyAssetString = AESWithJava.Con.Program.Encrypt(MyAssetString, AESKey);
        File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/UA2019Lannovel.json", MyAssetString);
    }

    public void SaveTotalScore(int score)
    {
        // The score replaces the stored total and is passed to the leaderboard before the file is
        // written.
        myAssets.TotalScore = score;

        GPG_Manger.instance.SaveLeaderBoardTotalScore(myAssets.TotalScore);
        myAssetJson = JsonMapper.ToJson(myAssets);
        this.MyAssetString = myAssetJson.ToString();
        MyAssetString = AESWithJava.Con.Program.Encrypt(MyAssetString, AESKey);
        File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/UA2019Lannovel.json", MyAssetString);
    }

    public void SaveQuitTimeSecond(string sec)
    {
        // Kept as an opaque string; this class never parses it.
        myAssets.QuitTimeSecond = sec;
        myAssetJson = JsonMapper.ToJson(myAssets);
        this.MyAssetString = myAssetJson.ToString();
        MyAssetString = AESWithJava.Con.Program.Encrypt(MyAssetString, AESKey);
        File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/UA2019Lannovel.json", MyAssetString);
    }
    //몬스터컷//
    public void SaveMobKillCount(int count, int saveCount)
    {
        // count replaces TotalKillCount. saveCount replaces MonsterCut and reaches SaveMonsterCut
        // only when it is at most 110000, so 120000 leaves MonsterCut at its old value.
        // SaveLeaderBoardCutCount receives saveCount in every case.
        myAssets.TotalKillCount = count;

        if(saveCount <= 110000)
        {
            myAssets.MonsterCut = saveCount;
            GPG_Manger.instance.SaveMonsterCut(saveCount);
        }

        GPG_Manger.instance.SaveLeaderBoardCutCount(saveCount);

        myAssetJson = JsonMapper.ToJson(myAssets);
        this.MyAssetString = myAssetJson.ToString();
        MyAssetString = AESWithJava.Con.Program.Encrypt(MyAssetString, AESKey);
        File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/UA2019Lannovel.json", MyAssetString);
    }

    public void SaveADSCount(int ads)
    {
        // Adds to the watch count and passes the new total to WatchTheADSCheck.
        myAssets.ADScount += ads;
        GPG_Manger.instance.WatchTheADSCheck(myAssets.ADScount);

        myAssetJson = JsonMapper.ToJson(myAssets);
        this.MyAssetString = myAssetJson.ToString();
        MyAssetString = AESWithJava.Con.Program.Encrypt(MyAssetString, AESKey);
        File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/UA2019Lannovel.json", MyAssetString);
    }

    public void SaveBestTotalCombo(int combo)
    {
        // ComboQuest is replaced, not kept as a maximum, and BestCombo is not touched. Both combo
        // calls receive the raw value.
        myAssets.ComboQuest = combo;
        GPG_Manger.instance.SaveLeaderBoardBestCombo(combo);
        GPG_Manger.instance.SaveComboCount(combo);

        myAssetJson = JsonMapper.ToJson(myAssets);
        this.MyAssetString = myAssetJson.ToString();
        MyAssetString = AESWithJava.Con.Program.Encrypt(MyAssetString, AESKey);
        File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/UA2019Lannovel.json", MyAssetString);
    }

    public void SaveQuestList(int questID)
    {
        // Marks every quest whose ID matches as Complete and leaves CompleteCount unchanged. If
        // nothing matches, the list is still rewritten unchanged.
        for (int i = 0; i < questList.Count; i++)
        {
            if (questList[i].QuestID == questID)
            {
                questList[i].QuestComplete = "Complete";
            }
        }

        myQuestJson = JsonMapper.ToJson(questList);
        this.MyQuestString = myQuestJson.ToString();
        MyQuestString = AESWithJava.Con.Program.Encrypt(MyQuestString, AESKey);
        File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/MQL2019Lannovel.json", MyQuestString);
    }

    public void SaveQuestListReset()
    {
        // Resets the user's quest counters and writes the user file first. The quest file is
        // written separately below, so the two files are not updated as one step.
        SaveUserQuestReset();
        for(int i = 0; i < questList.Count; i++)
        {
            // The loader keeps QuestComplete as raw text, so these exact strings are what other
            // code compares against.
            questList[i].QuestComplete = "InComplete";
            questList[i].CompleteCount = 0;
        }

        myQuestJson = JsonMapper.ToJson(questList);
        this.MyQuestString = myQuestJson.ToString();
        MyQuestString = AESWithJava.Con.Program.Encrypt(MyQuestString, AESKey);
        File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/MQL2019Lannovel.json", MyQuestString);
    }

    public void SaveUserQuestReset()
    {
        // Zeroes only the quest progress counters. StageClear, MonsterCut and the other totals
        // keep their values.
        myAssets.TotalKillCount = 0;
        myAssets.ComboQuest = 0;
        myAssets.StageQuest = 0;

        myAssetJson = JsonMapper.ToJson(myAssets);
        this.MyAssetString = myAssetJson.ToString();
        MyAssetString = AESWithJava.Con.Program.Encrypt(MyAssetString, AESKey);
        File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/UA2019Lannovel.json", MyAssetString);
    }

    public void SaveQuitTimeList(int meatM, int meatS ,int jewelH, int jewelM, int jewelS,
        int buffH, int buffM, int buffS, int rltH, int rltM, int rltS)
    {
        // Overwrites all eleven countdown parts at once, so myTimeList must already have been
        // loaded by TimeListInfo.
        myTimeList.MeatTimeMin = meatM;
        myTimeList.MeatTimeSec = meatS;
        myTimeList.FreeJewelHour = jewelH;
        myTimeList.FreeJewelMin = jewelM;
        myTimeList.FreeJewelSec = jewelS;
        myTimeList.FreeBuffHour = buffH;
        myTimeList.FreeBuffMin = buffM;
        myTimeList.FreeBuffSec = buffS;
        myTimeList.FreeRouletteHour = rltH;
        myTimeList.FreeRouletteMin = rltM;
        myTimeList.FreeRouletteSec = rltS;

        myTimeJson = JsonMapper.ToJson(myTimeList);
        this.TimeListString = myTimeJson.ToString();
        TimeListString = AESWithJava.Con.Program.Encrypt(TimeListString, AESKey);
        File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/MST2019Lannovel.json", TimeListString);

    }


    public void SaveCollection(int value, string mob)
    {
        for(int i = 0; i < collection.Count; i++)
        {
            // A name match at index i in collection updates index i of myCollection, copying the
            // name and setting Number to value; Reward is untouched. If myCollection is shorter
            // than collection, a match past its end throws.
            if(collection[i].NAME.ToString() == mob.ToString())
            {
                myCollection[i].NAME = collection[i].NAME.ToString();
                myCollection[i].Number = value;
            }
        }

        myCollectionJson = JsonMapper.ToJson(myCollection);
        this.MyCollectionString = myCollectionJson.ToString();
        MyCollectionString = AESWithJava.Con.Program.Encrypt(MyCollectionString, AESKey);
        File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/MCTL2019Lannovel.json", MyCollectionString);
    }

    public void SaveCollectionReward(int reward, int index)
    {
        // Sets Reward only on the entry at the given index. An index outside the list changes
        // nothing, but the file is still rewritten.
        for (int i = 0; i < myCollection.Count; i++)
        {
            if(i == index)
            {
                myCollection[i].Reward = reward;
            }
        }

        myCollectionJson = JsonMapper.ToJson(myCollection);
        this.MyCollectionString = myCollectionJson.ToString();
        MyCollectionString = AESWithJava.Con.Program.Encrypt(MyCollectionString, AESKey);
        File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/MCTL2019Lannovel.json", MyCollectionString);
    }

    //캐릭터 데이터 저장//

    public void PurchaseCharacter(int chrNum)
    {
        // Matches on ID, which myParsingJsonCharacter sets to the list position, so chrNum is
        // effectively an index into myChr.
        for (int i = 0; i < myChr.Count; i++)
        {
            int id = myChr[i].ID;

            if (id == chrNum)
            {
                myChr[i].Possession = "KEEP";
            }

        }
        //구입여부/ 다른 변수도 마찬가지// 
        myJson = JsonMapper.ToJson(myChr);
        this.MyJsonString = myJson.ToString();
        MyJsonString = AESWithJava.Con.Program.Encrypt(MyJsonString, AESKey);
        File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/MCIF2019Lannovel.json", MyJsonString);
    }

    /// <summary>
    /// The ID of the character Enchant edits, compared as text against ID.ToString(); it starts as
    /// "0".
    /// </summary>
    public string selectID = 0.ToString();

    /// <summary>
    /// Per-step gains used by Enchant, each multiplied by cnt.
    /// </summary>
    private int incHealth = 100;
    private int incAttack = 50;
    private int incCritical = 1;

    /// <summary>
    /// Raises one stat of the selected character by its step times cnt, capped at that stat's
    /// maximum. A stat already at or above its maximum is left alone. Example: Attack 900,
    /// MaxAttack 1000, cnt 3 gives 900 + 50*3 = 1050, which is clamped to 1000. An unknown stat
    /// name still rewrites the file; if selectID matches no character, nothing is written.
    /// </summary>
    public void Enchant(string list, int cnt)
    {
        for (int i = 0; i < myChr.Count; i++)
        {
            if (selectID == myChr[i].ID.ToString())
            {

                switch (list)
                {

                    case "Health":
                        if (myChr[i].Health < myChr[i].MaxHealth)
                        {
                            myChr[i].Health += incHealth * cnt;
                            
                            if (myChr[i].Health > myChr[i].MaxHealth)
                            {
                                myChr[i].Health = myChr[i].MaxHealth;
                            }
                        }
                        break;
                    case "Attack":
                        if (myChr[i].Attack < myChr[i].MaxAttack)
                        {
                            myChr[i].Attack += incAttack * cnt;
                            
                            if (myChr[i].Attack > myChr[i].MaxAttack)
                            {
                                myChr[i].Attack = myChr[i].MaxAttack;
                            }
                        }
                        break;
                    case "Critical":
                        if (myChr[i].Critical < myChr[i].MaxCritical)
                        {
                            myChr[i].Critical += incCritical * cnt;
                            
                            if (myChr[i].Critical > myChr[i].MaxCritical)
                            {
                                myChr[i].Critical = myChr[i].MaxCritical;
                            }
                        }
                        break;

                    default:
                        break;
                }
                // The save runs inside the loop, once for each character whose ID matches
                // selectID.
                myJson = JsonMapper.ToJson(myChr);
                this.MyJsonString = myJson.ToString();
                MyJsonString = AESWithJava.Con.Program.Encrypt(MyJsonString, AESKey);
                File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/MCIF2019Lannovel.json", MyJsonString);
            }

        }
    }


    IEnumerator MyCharacterList()//캐릭터 리스트 로드 
    {
        // Reads and decrypts the character file, then parses it; all of this happens before the
        // coroutine's only yield.
        MyJsonString = System.IO.File.ReadAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/MCIF2019Lannovel.json");
        MyJsonString = AESWithJava.Con.Program.Decrypt(MyJsonString, AESKey);

        myJson = JsonMapper.ToObject(MyJsonString);
        myParsingJsonCharacter(myJson);

        yield return null;
    }

    void myParsingJsonCharacter(JsonData characters)
    {
        for (int i = 0; i < characters.Count; i++)
        {
            string possessionNum = characters[i]["Possession"].ToString();
            int healthNum = int.Parse(characters[i]["Health"].ToString());
            int attackNum = int.Parse(characters[i]["Attack"].ToString());
            int criticalNum = int.Parse(characters[i]["Critical"].ToString());
            int priceCoinNum = int.Parse(characters[i]["PriceCoin"].ToString());
            int priceJewelNum = int.Parse(characters[i]["PriceJewel"].ToString());
            int maxHealthNum = int.Parse(characters[i]["MaxHealth"].ToString());
            int maxAttackNum = int.Parse(characters[i]["MaxAttack"].ToString());
            int maxCriticalNum = int.Parse(characters[i]["MaxCritical"].ToString());
            string chrNameNum = characters[i]["ChrName"].ToString();


            // The loop index i becomes the character's ID, and no ID is read from the JSON, so the
            // order of entries in the file defines the IDs used by PurchaseCharacter and Enchant.
            myChr.Add(new CharacterList(i, healthNum, attackNum,criticalNum, possessionNum, priceCoinNum, priceJewelNum,
                maxHealthNum, maxAttackNum, maxCriticalNum, chrNameNum));

        }
        isMyChr = true;
    }



    //퀘스트 불러오기//
    IEnumerator MyQuestList()
    {
        // Same read, decrypt and parse sequence as the other readers, here filling questList from
        // the MQL file.
        this.MyQuestString = System.IO.File.ReadAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/MQL2019Lannovel.json");
        MyQuestString = AESWithJava.Con.Program.Decrypt(MyQuestString, AESKey);

        myQuestJson = JsonMapper.ToObject(MyQuestString);
        QuestListInfo(myQuestJson);

        yield return null;
    }

    void QuestListInfo(JsonData Quest)
    {
        for (int i = 0; i < Quest.Count; i++)
        {
            int id = int.Parse(Quest[i]["QuestID"].ToString());
            string content = Quest[i]["QuestContent"].ToString();
            int condition = int.Parse(Quest[i]["QuestCondition"].ToString());
            int rewardCoin = int.Parse(Quest[i]["QuestRewardCoin"].ToString());
            int rewardJewel = int.Parse(Quest[i]["QuestRewardJewel"].ToString());
            string complete= Quest[i]["QuestComplete"].ToString();
            int count = int.Parse(Quest[i]["CompleteCount"].ToString());

            // Appends without clearing first, so a second parse would duplicate quests.
            questList.Add(new QuestList(id, content, condition, rewardCoin, rewardJewel, complete, count));
        }
        isMyQuest = true;
    }

    public void PackagePurchaseLog(string time, int coin, int jewel)
    {
        // Writes the same time and totals into every existing entry; with an empty list, only the
        // empty list is saved. The result goes to its own MLL file, which no reader in this class
        // loads.
        for (int i = 0; i < logList.Count; i++)
        {
            logList[i].purchaseTime = time;
            logList[i].totalCoin = coin;
            logList[i].totalJewel = jewel;
        }
        myLogListJson = JsonMapper.ToJson(logList);
        this.LogListString = myLogListJson.ToString();
        LogListString = AESWithJava.Con.Program.Encrypt(LogListString, AESKey);
        File.WriteAllText(Application.persistentDataPath + "/.CMReS2019Lannovel/MLL2019Lannovel.json", LogListString);
    }



    IEnumerator MonsterInfo()
    {
        // Reads unencrypted JSON from the Resources folder under Application.dataPath rather than
        // from the persistent data folder.
        string mobJsonString = System.IO.File.ReadAllText(Application.dataPath + "/Resources/" + "MonsterInfo.json");

        JsonData mobJson = JsonMapper.ToObject(mobJsonString);
        MobListParsing(mobJson);

        yield return null;
    }

    void MobListParsing(JsonData mobs)
    {
        for (int i = 0; i < mobs.Count; i++)
        {
            // Unlike characters, IDs here come from the JSON, and the keys are uppercase.
            int id = int.Parse(mobs[i]["ID"].ToString());
            string name = mobs[i]["NAME"].ToString();
            int health = int.Parse(mobs[i]["HEALTH"].ToString());
            int attack = int.Parse(mobs[i]["ATTACK"].ToString());
            mobList.Add(new MonsterList(id, name, health, attack));
        }
    }
}
