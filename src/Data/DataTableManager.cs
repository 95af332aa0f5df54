/*
 * Holds the game's data tables in one lazily created DataTableManager. It fills them either from
 * encrypted text assets inside a downloaded or packaged bundle, or from plain text assets under
 * Resources. Each bundle path loads an asset asynchronously through BundleManager's
 * AssetLoadManager, decodes it from Base64, decrypts it with a key and IV from LocalServer, and
 * parses the text as JSON or XML. Version data updates BundleManager.Version and
 * GameTimer.INIT_TIME, the main table copies its starting values into GameData, and localization
 * nodes go to LocalizeManager. Container classes and mercenary level-step helpers are defined
 * alongside.
 */
using UnityEngine;
using System.Xml;
using System;

using com.alrivex.battlecat.data;
using com.alrivex.battlecat.server;

using Data;

namespace com.alrivex.battlecat.data
{
    /// <summary>
    /// Carries the key and IV strings that the loaders pass to Aes_PlugIn.Aes_Decryptor64, as
    /// returned by LocalServer.GetTypeAesData.
    /// </summary>
    public class KeyData
    {
        public string AES_Key;
        public string AES_IV;
        public KeyData(string Key, string IV)
        {
            AES_Key = Key;
            AES_IV = IV;
        }
    }

    public class DataDefine
    {
        //////////////////////////////////
        //________________________________
        //
        //		mercenary
        //________________________________

        public DataDefine()
        {
        }

        /// <summary>
        /// MAX_LEVEL and EVOLVE_LEVEL share 1000, the value getMercenaryLevelFromIndex returns for
        /// any index outside 0 to 7.
        /// </summary>
        public const int MAX_LEVEL = 1000;
        public const int EVOLVE_LEVEL = 1000;
        public const int MAX_SKILL_TYPE = 8;

        public enum SKILL_STATE
        {
            E_NONE,
            E_LOCK,
            E_PROGRESSBAR,
        }

        /// <summary>
        /// Maps a step index to the level that starts it: 0 gives 10 and 7 gives 800, while every
        /// other value, negatives and 8 or more included, gives 1000.
        /// </summary>
        public static int getMercenaryLevelFromIndex(int nIndex)
        {
            if (nIndex == 0)
            {
                return 10;
            }
            else if (nIndex == 1)
            {
                return 30;
            }
            else if (nIndex == 2)
            {
                return 50;
            }
            else if (nIndex == 3)
            {
                return 100;
            }
            else if (nIndex == 4)
            {
                return 200;
            }
            else if (nIndex == 5)
            {
                return 400;
            }
            else if (nIndex == 6)
            {
                return 600;
            }
            else if (nIndex == 7)
            {
                return 800;
            }
            else
            {
                return 1000;
            }
        }

        /// <summary>
        /// Returns the highest step whose starting level is at or below nLevel, or -1 below 10.
        /// Example: 150 is at least 100 but under 200, so it gives 3, and index 3 maps back to 100.
        /// Every level of 800 or more, 1000 included, gives 7.
        /// </summary>
        public static int getMercenaryIndexFromLevel(int nLevel)
        {
            if (nLevel < 10)
            {
                return -1;
            }
            else if (nLevel < 30)
            {
                return 0;
            }
            else if (nLevel < 50)
            {
                return 1;
            }
            else if (nLevel < 100)
            {
                return 2;
            }
            else if (nLevel < 200)
            {
                return 3;
            }
            else if (nLevel < 400)
            {
                return 4;
            }
            else if (nLevel < 600)
            {
                return 5;
            }
            else if (nLevel < 800)
            {
                return 6;
            }
            else
            {
                return 7;
            }
        }
    }

    public class DataTableManager : DataManager, IAsyncLoader
    {
        /// <summary>
        /// Created on the first getInstance call; every loader, BundleManager included, works on
        /// this one object.
        /// </summary>
        private static DataTableManager m_pInstance = null;

        private AppVersion m_pAppVersion;
        private DataTable m_pDataTable;

        public float LoadProgress { get; private set; }

        /// <summary>
        /// BundleManager polls this through IAsyncLoader to learn that a load callback has run; the
        /// methods here only ever set it to true, and BundleManager clears it.
        /// </summary>
        public bool IsLoaded { get; set; }
        public float PastProgress { get; set; }

        public AppVersion getAppVersion() { return m_pAppVersion; }

        public static DataTableManager getInstance()
        {
            if (m_pInstance == null)
            {
                m_pInstance = new DataTableManager();
            }

            return m_pInstance;
        }

        public override void LoadAssetBundle(string url, int Version = -1)
        {
        }

        public void LoadVersionData(AssetBundle Bundle, string FilePath)
        {
            BundleManager.Instance.AssetLoadManager.LoadFromAssetBundle(Bundle, FilePath, null, (AssetBundleRequest Data) =>
            {
                IsLoaded = true;
            });
        }

        public void LoadFromGameData(AssetBundle Bundle, string FilePath)
        {
            // This callback does not set IsLoaded; in BundleManager.LoadBundleData the flag comes
            // from the local-data load started right after.
            BundleManager.Instance.AssetLoadManager.LoadFromAssetBundle(Bundle, FilePath, null, (AssetBundleRequest Data) =>
            {
                if(Data != null)
                {
                    LoadGameData(Data.asset as TextAsset);
                }
            });
        }

        public void LoadFromLocalData(AssetBundle Bundle, string FilePath)
        {
            BundleManager.Instance.AssetLoadManager.LoadFromAssetBundle(Bundle, FilePath, null, (AssetBundleRequest Data) =>
            {
                if (Data != null)
                {
                    LoadLocalData(Data.asset as TextAsset);
                }
                IsLoaded = true;
            });
        }

        public void LoadFromVersionData(AssetBundle Bundle, string FilePath)
        {
            BundleManager.Instance.AssetLoadManager.LoadFromAssetBundle(Bundle, FilePath, null, (AssetBundleRequest Data) =>
            {
                if (Data != null)
                {
                    LoadGameVersionData(Data.asset as TextAsset);
                }
                // The flag is set after parsing, so BundleManager's wait ends only once Version
                // has been updated.
                IsLoaded = true;
            });
        }

        public void LoadGameVersionData(TextAsset AssetData)
        {
            KeyData _kAesData = LocalServer.getInstance().GetTypeAesData("Table_key");
            // The asset text is Base64, decoded to bytes, decrypted with the key and IV stored
            // under the Table_key name, then read as UTF-8; LoadGameData and LoadLocalData repeat
            // these steps.
            byte[] _szOriginData = Aes_PlugIn.Instance.Aes_Decryptor64(System.Convert.FromBase64String(AssetData.text), _kAesData.AES_Key, _kAesData.AES_IV);
            string _szJson = System.Text.Encoding.UTF8.GetString(_szOriginData);

            m_pAppVersion = JsonUtility.FromJson<AppVersion>(_szJson);
            // BundleManager.LoadBundleData compares this with BuildVer to choose the packaged
            // bundle or a versioned download.
            BundleManager.Instance.Version = m_pAppVersion.GAME_TABLE_VERSION;

            GameTimer.Instance.INIT_TIME = m_pAppVersion.INIT_TIME;
        }

        public void LoadGameData(TextAsset AssetData)
        {
            KeyData _kAesData = LocalServer.getInstance().GetTypeAesData("Table_key");
            byte[] _szOriginData = Aes_PlugIn.Instance.Aes_Decryptor64(System.Convert.FromBase64String(AssetData.text), _kAesData.AES_Key, _kAesData.AES_IV);
            string _szJson = System.Text.Encoding.UTF8.GetString(_szOriginData);

            LoadDataTable(_szJson);
        }

        private void LoadDataTable(string szTable)
        {
            m_pDataTable = new DataTable();

            DataTable _dataTable = JsonUtility.FromJson<DataTable>(szTable);

            // Fields are copied one by one into a fresh DataTable, so a table added to DataTable
            // must also be added here and in loadDataTable.
            m_pDataTable.InitData = _dataTable.InitData;
            m_pDataTable.Character = _dataTable.Character;
            m_pDataTable.CharacterEnemy = _dataTable.CharacterEnemy;
            m_pDataTable.HeroUnit = _dataTable.HeroUnit;
            m_pDataTable.HeroSkill = _dataTable.HeroSkill;
            m_pDataTable.Mercenary = _dataTable.Mercenary;
            m_pDataTable.MercenarySkill = _dataTable.MercenarySkill;
            m_pDataTable.CombineAbility = _dataTable.CombineAbility;
            m_pDataTable.MercenaryCombine = _dataTable.MercenaryCombine;
            m_pDataTable.Treasure = _dataTable.Treasure;
            m_pDataTable.SpeechTable = _dataTable.SpeechTable;
            m_pDataTable.Stage = _dataTable.Stage;
            m_pDataTable.Monster = _dataTable.Monster;
            m_pDataTable.Castle = _dataTable.Castle;
            m_pDataTable.DailyMission = _dataTable.DailyMission;
            m_pDataTable.Shop = _dataTable.Shop;
            m_pDataTable.Elf = _dataTable.Elf;

            // These overwrite the GameData defaults, such as STERN_PROBABILITY 0.1, and need
            // InitData present in the JSON.
            GameData.INIT_GOLD = m_pDataTable.InitData.gold;
            GameData.INIT_CASH = m_pDataTable.InitData.cash;
            GameData.STERN_PROBABILITY = m_pDataTable.InitData.stern;
            GameData.AD_ELF_GOLD = m_pDataTable.InitData.ad_elf_gold;
            GameData.AD_SHOP_GOLD = m_pDataTable.InitData.ad_shop_gold;
        }

        public void LoadLocalData(TextAsset AssetData)
        {
            KeyData _kAesData = LocalServer.getInstance().GetTypeAesData("Table_key");
            byte[] _szOriginData = Aes_PlugIn.Instance.Aes_Decryptor64(System.Convert.FromBase64String(AssetData.text), _kAesData.AES_Key, _kAesData.AES_IV);
            string _szJson = System.Text.Encoding.UTF8.GetString(_szOriginData);


            XmlDocument doc = new XmlDocument();
            // The decrypted text is parsed as XML; each root/Local element goes to LocalizeManager
            // in document order, and a document with none adds nothing.
            doc.LoadXml(_szJson);

            XmlNodeList nodelist = doc.SelectNodes("root/Local");

            foreach (XmlNode item in nodelist)
            {
                LocalizeManager.getInstance().setLocalData(item);
            }
        }

        public bool isLoadTable
        {
            // True once any path has assigned a DataTable; BundleManager checks this to skip both
            // load stages.
            get { return m_pDataTable != null; }
        }

        public void loadDataTable()
        {
            // This offline path reads unencrypted JSON and XML from Resources, and returns at once
            // if a table is present, so it never replaces a bundle-loaded table.
            if (m_pDataTable != null)
            {
                return;
            }

            m_pDataTable = new DataTable();

            DataTable _dataTable = loadData<DataTable>("Data/GameData/gameData");

            loadLocalize("Data/GameData/LocalData");

            m_pDataTable.InitData = _dataTable.InitData;
            m_pDataTable.Character = _dataTable.Character;
            m_pDataTable.CharacterEnemy = _dataTable.CharacterEnemy;
            m_pDataTable.HeroUnit = _dataTable.HeroUnit;
            m_pDataTable.HeroSkill = _dataTable.HeroSkill;
            m_pDataTable.Mercenary = _dataTable.Mercenary;
            m_pDataTable.MercenarySkill = _dataTable.MercenarySkill;
            m_pDataTable.CombineAbility = _dataTable.CombineAbility;
            m_pDataTable.MercenaryCombine = _dataTable.MercenaryCombine;
            m_pDataTable.Treasure = _dataTable.Treasure;
            m_pDataTable.SpeechTable = _dataTable.SpeechTable;
            m_pDataTable.Stage = _dataTable.Stage;
            m_pDataTable.Monster = _dataTable.Monster;
            m_pDataTable.Castle = _dataTable.Castle;
            m_pDataTable.DailyMission = _dataTable.DailyMission;
            m_pDataTable.Shop = _dataTable.Shop;
            m_pDataTable.Elf = _dataTable.Elf;

            GameData.INIT_GOLD = m_pDataTable.InitData.gold;
            GameData.INIT_CASH = m_pDataTable.InitData.cash;
            GameData.STERN_PROBABILITY = m_pDataTable.InitData.stern;
            GameData.AD_ELF_GOLD = m_pDataTable.InitData.ad_elf_gold;
            GameData.AD_SHOP_GOLD = m_pDataTable.InitData.ad_shop_gold;
        }

        public DataTable dataTable
        {
            get { return m_pDataTable; }
        }

        public T loadData<T>(string szPath)
        {
            // The asset must exist at szPath and be a TextAsset; otherwise the cast gives null and
            // reading text throws.
            TextAsset p = Resources.Load(szPath) as TextAsset;

            return UnityEngine.JsonUtility.FromJson<T>(p.text);
        }

        public void loadLocalize(string szPath)
        {
            TextAsset _text = Resources.Load(szPath) as TextAsset;

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(_text.text);

            XmlNodeList nodelist = doc.SelectNodes("root/Local");

            foreach (XmlNode item in nodelist)
            {
                LocalizeManager.getInstance().setLocalData(item);
            }
        }
    }

    //=========================================================================================================================================
    //	class define
    //=========================================================================================================================================

    public class DataTable
    {
        /// <summary>
        /// JsonUtility fills these fields by name, so each name must match its JSON key; Castle
        /// reuses the MonsterTable row type.
        /// </summary>
        public InitDataTable InitData;
        public CharacterTable[] Character;
        public CharacterTable[] CharacterEnemy;
        public HeroTable[] HeroUnit;
        public HeroSkillTable[] HeroSkill;
        public MercenaryTable[] Mercenary;
        public MercenarySkillTable[] MercenarySkill;
        public CombineAbilityTable[] CombineAbility;
        public MercenaryCombineTable[] MercenaryCombine;
        public ShopTable[] Shop;
        public TreasureTable[] Treasure;
        public SpeechTable[] SpeechTable;
        public StageTable[] Stage;
        public MonsterTable[] Monster;
        public MonsterTable[] Castle;
        public DailyMissionTable[] DailyMission;
        public ElfTable[] Elf;
    }

    //=========================================================================================================================================
    //	init table
    //=========================================================================================================================================

    [Serializable]
    public class InitDataTable
    {
        /// <summary>
        /// Read by JsonUtility from the keys gold, cash, stern, ad_elf_gold and ad_shop_gold, then
        /// copied into GameData.
        /// </summary>
        public double gold;
        public int cash;
        public float stern;
        public int ad_elf_gold;
        public int ad_shop_gold;
    }

    //=========================================================================================================================================
    //	game data
    //=========================================================================================================================================
    public class VersionData
    {
        public int MajorVer;
        public int MinVer;

        public int GameTableVer;

        public int GameState;
    }

    //=========================================================================================================================================
    //	class speech table
    //=========================================================================================================================================

    [Serializable]
    public class SpeechTable
    {
        public int Index;
        public int Type;
        public string Hero_Speech;
    }

    //=========================================================================================================================================
    //	version data
    //=========================================================================================================================================
    [Serializable]
    public class AppVersion
    {
        /// <summary>
        /// Filled by JsonUtility from the decrypted version asset, so names must match its keys;
        /// GAME_TABLE_VERSION becomes BundleManager.Version and INIT_TIME goes to GameTimer.
        /// </summary>
        public int MAJOR_VERSION;
        public int MIN_VERSION;
        public int GAME_TABLE_VERSION;
        public int GAME_STATE;

        public string IOS_URL;
        public string AOS_URL;

        public int INIT_TIME;
    }
}
