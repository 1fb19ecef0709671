using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Weapon levels and per-character state for the current save profile, loaded lazily on first read.
/// </summary>
public class PlayerInfo
{
    private static int DEFAULT_SWATTER_LEVEL = 0;
    private static int DEFAULT_ZAPPER_LEVEL = 0;

    // Global data for player
    private int m_swatterLevel;
    private int m_zapperLevel;

    Dictionary<GameManager.PlayerCharacterType, CharacterInfo> m_characterInfoMap = new Dictionary<GameManager.PlayerCharacterType, CharacterInfo>();

    public PlayerInfo()
    {
        m_characterInfoMap[GameManager.PlayerCharacterType.Ara] = new CharacterInfo(GameManager.PlayerCharacterType.Ara);
        m_characterInfoMap[GameManager.PlayerCharacterType.Zak] = new CharacterInfo(GameManager.PlayerCharacterType.Zak);
    }

    public int SwatterLevel                     
    { 
        get 
        {
            // Reading or setting loads from the profile once, so a set is not overwritten by it.
            Load(); 
            return m_swatterLevel; 
        } 
        set
        {
            Load();
            m_swatterLevel = value;
        }
    }

    public int ZapperLevel
    {
        get
        {
            Load();
            return m_zapperLevel;
        }
        set
        {
            Load();
            m_zapperLevel = value;
        }
    }

    public CharacterInfo GetCharacterInfo(GameManager.PlayerCharacterType playerType)
    {
        Load();
        return m_characterInfoMap[playerType];
    }

    public void Save()
    {
        foreach (var charInfo in m_characterInfoMap.Values)
        {
            charInfo.Store();
        }

        string nodeName = CHARACTER_INFO_NODE_NAME;

        // Values go to the current profile only; PlayerProfile.Save then writes every profile to
        // disk.
        PlayerProfile.SetValue(nodeName + "/SwatterType", m_swatterLevel);
        PlayerProfile.SetValue(nodeName + "/ZapperType", m_zapperLevel);
        
        PlayerProfile.Save();
    }

    static string CHARACTER_INFO_NODE_NAME = "CharInfo";

    bool m_infoLoaded = false;
    public void Load()
    {
        if (m_infoLoaded) return;

        foreach (var charInfo in m_characterInfoMap.Values)
        {
            charInfo.Load();
        }

        string nodeName = CHARACTER_INFO_NODE_NAME;

        // Stored levels are clamped to at least 0.
        m_swatterLevel = Mathf.Max(0, 
            (int)PlayerProfile.GetValue( nodeName + "/SwatterType", DEFAULT_SWATTER_LEVEL));
        m_zapperLevel = Mathf.Max(0,
            (int)PlayerProfile.GetValue( nodeName + "/ZapperType", DEFAULT_ZAPPER_LEVEL));

        m_infoLoaded = true;
    }

    /// Per-character weapon state for the currently loaded level.
    public class CharacterInfo
    {
        GameManager.PlayerCharacterType m_characterType;
        bool m_hasZapper = false;
        bool m_hasSwatter = false;

        // If we've collected the zapper in this level.
        bool m_collectedZapper = false;

        // Int of the level we've loaded the data for
        int m_loadedLevel = -1;

        public CharacterInfo(GameManager.PlayerCharacterType characterType)
        {
            m_characterType = characterType;
        }

        public GameManager.PlayerCharacterType Character { get { return m_characterType; } }

        public bool HasSwatter       
        { 
            get 
            {
                Load();
                return m_hasSwatter;
            }
            set
            {
                Load();
                m_hasSwatter = value;
            }
        }
        public bool HasZapper       
        { 
            get 
            {
                Load();
                // Reports true when the zapper was picked up in this level until HasZapper is set
                // false.
                return m_hasZapper || m_collectedZapper;
            }
            set
            {
                Load();
                // Setting true marks the zapper as collected for this level; setting false removes it.
                m_collectedZapper = value;
                m_hasZapper = value;
            }
        }
        
        public void Load()
        {
            // State is rebuilt whenever the loaded scene index changes, so pickups last only
            // within one level.
            int levelToLoad = Application.loadedLevel;
            if (m_loadedLevel != levelToLoad)
            {
                m_loadedLevel = levelToLoad;
                m_collectedZapper = false; // we've only "collected" the zapper if we've done it in this level.
                // Zak always starts a level with the swatter; Ara never does.
                m_hasSwatter = m_characterType == GameManager.PlayerCharacterType.Zak;

                GameLevelInfo.LevelStatistics levelInfo = GameLevelInfo.Instance.GetLevelStatisticsByLevelIndex(levelToLoad);
                if(levelInfo != null)
                {
                    // A level with no statistics entry starts without the zapper.
                    m_hasZapper = levelInfo.m_startWithZapper;
                }
                else
                {
                    m_hasZapper = false;
                }
            }
        }

        public void Save()
        {
            // Pretty much everything's state updated as it's collected
            PlayerProfile.Save();
        }

        public void Store()
        {
            // Pretty much everything's state updated as it's collected
        }
    }

/// <summary>
/// Drops cached values and reloads, for use after a profile switch or delete.
/// </summary>
public void ResetData()
{
    m_infoLoaded = false;
    Load();
}
}
