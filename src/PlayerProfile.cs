/*
 * Keeps three player profiles of int, float and string values in memory and stores each one as
 * flat strings in PlayerPrefs. Load runs once, building profiles Player0 to Player2 and parsing
 * their saved strings. SetValue and GetValue call Load on demand and act only on the profile
 * chosen with SwitchProfile. Changes stay in memory until Save serializes every profile and
 * flushes PlayerPrefs; DeleteKey and DeleteCurrentPlayer rewrite one profile's PlayerPrefs strings
 * without flushing. Bools share the int table, stored as 1 or 0.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PlayerProfile
{
    /// <summary>
    /// One profile's values, kept in three typed tables. The name prefixes its three PlayerPrefs
    /// keys, as in "Player1Int".
    /// </summary>
    private class SaveGameData
    {
        public string name = string.Empty;
        public Dictionary<string, int> m_savedInts = new Dictionary<string, int>();
        public Dictionary<string, float> m_savedFloats = new Dictionary<string, float>();
        public Dictionary<string, string> m_savedStrings = new Dictionary<string, string>();

        /// <summary>
        /// Each table becomes one PlayerPrefs string; for example, ints {coins: 5, lvl: 2} give
        /// "coins~5^lvl~2^". This only sets PlayerPrefs, and writing to disk happens through
        /// PlayerPrefs.Save in Save.
        /// </summary>
        public void SaveKeys()
        {
            string saveValues = string.Empty;
            foreach (KeyValuePair<string, int> pair in m_savedInts)
            {
                // Entries are stored as key~value^; a key containing ~ or ^ would break parsing
                // back. String values write ~ as ~0 and ^ as ~1.
                saveValues +=  pair.Key + "~" + pair.Value.ToString() + "^"; 
            }
            PlayerPrefs.SetString(name + "Int", saveValues);

            saveValues = string.Empty;
            foreach (KeyValuePair<string, float> pair in m_savedFloats)
            {
                // Floats are written with six decimals, so 0.5 becomes "0.500000".
                saveValues +=  pair.Key + "~" + pair.Value.ToString("F6") + "^"; 
            }
            PlayerPrefs.SetString(name + "Float", saveValues);

            saveValues = string.Empty;
            foreach (KeyValuePair<string, string> pair in m_savedStrings)
            {
                // The ~ is escaped first so that the ~1 produced from ^ is not escaped again:
                // "a^b~" becomes "a^b~0" and then "a~1b~0".
                saveValues +=  pair.Key + "~" + pair.Value.Replace("~", "~0").Replace("^", "~1") + "^"; 
            }
            PlayerPrefs.SetString(name + "String", saveValues);
        }

        /// <summary>
        /// Splitting on ^ leaves an empty piece after the final separator, which the empty check
        /// skips. Add expects empty tables, and Load calls this once on newly built profiles.
        /// </summary>
        public void ParseKeys()
        {
            string saveValues = PlayerPrefs.GetString(name + "Int");
            string[] splits = saveValues.Split('^');
            foreach (string singleValue in splits)
            {
                if (singleValue != string.Empty)
                {
                    string[] splitpair = singleValue.Split('~');
                    m_savedInts.Add(splitpair[0], int.Parse(splitpair[1]));
                }
            }

            saveValues = PlayerPrefs.GetString(name + "Float");
            splits = saveValues.Split('^');
            foreach (string singleValue in splits)
            {
                if (singleValue != string.Empty)
                {
                    string[] splitpair = singleValue.Split('~');
                    m_savedFloats.Add(splitpair[0], float.Parse(splitpair[1]));
                }
            }

            saveValues = PlayerPrefs.GetString(name + "String");
            splits = saveValues.Split('^');
            foreach (string singleValue in splits)
            {
                if (singleValue != string.Empty)
                {
                    // Splitting at most once means only the first ~ separates key from value.
                    // Unescaping runs in reverse order, so "a~1b~0" becomes "a^b~0" and then
                    // "a^b~".
                    string[] splitpair = singleValue.Split(new char[] { '~' }, 2);
                    m_savedStrings.Add(splitpair[0], splitpair[1].Replace("~1", "^").Replace("~0", "~"));
                }
            }
        }

        /// <summary>
        /// Empties the in-memory tables only; PlayerPrefs is unchanged until SaveKeys runs.
        /// </summary>
        public void Clear()
        {
            m_savedInts.Clear();
            m_savedFloats.Clear();
            m_savedStrings.Clear();
        }
    }

    /// <summary>
    /// Index into m_playerSaves of the selected profile; 0 selects Player0.
    /// </summary>
    static int m_currentSaveData = 0;
    static string m_currentPlayer = "Player0";
    public static void SwitchProfile(string playerId)
    {
        // The name is stored even when no profile matches. In that case the index keeps its old
        // value, so "Player7" leaves the previous profile selected. m_playerSaves must already
        // exist, which means Load must have run.
        m_currentPlayer = playerId;
        for (int i = 0; i < m_playerSaves.Length; ++i)
        {
            if (playerId == m_playerSaves[i].name)
            {
                m_currentSaveData = i;
                break;
            }
        }
    }

    public static string CurrentPlayer { get { return m_currentPlayer; } }


    // Call this before we load a new scene. 
    //   This writes the keys of every profile and then saves them to disk.
    public static void Save()
    {
        // m_playerSaves is built only by Load, so this loop needs Load to have run first.
        foreach (SaveGameData saveData in m_playerSaves)
        {
            saveData.SaveKeys();
        }

        PlayerPrefs.Save();
    }
	
	
    // Call this on the load screen
    public static void Load()
    {
        // After the first call, later calls return at once and keep all in-memory changes instead
        // of re-reading PlayerPrefs.
        if (s_isLoaded) return;

        // Three profiles are named Player0, Player1 and Player2; the first matches the default
        // m_currentPlayer.
        int count = 3;
        m_playerSaves = new SaveGameData[count];
        for (int i = 0; i < count; ++i)
        {
            m_playerSaves[i] = new SaveGameData();
            m_playerSaves[i].name = "Player" + i.ToString();
        }

        foreach (SaveGameData saveData in m_playerSaves)
        {
            saveData.ParseKeys();
        }

        s_isLoaded = true;
    }

	private static bool s_isLoaded = false;
	
    // Store a value for some data
    public static void SetValue(string key, object storeValue)
    {
        Load();

        SaveGameData currentProfile = m_playerSaves[m_currentSaveData];
        // Dispatches on the runtime type. Types other than int, bool, float and string, such as
        // double, store nothing, and a null value throws NullReferenceException at GetType.
        System.Type type = storeValue.GetType();
        if(type == typeof(int))
        {
            if(currentProfile.m_savedInts.ContainsKey(key))
            {
                currentProfile.m_savedInts[key] = (int)storeValue;
            }
            else
            {
                currentProfile.m_savedInts.Add(key, (int)storeValue);
            }
        }
        else if(type == typeof(bool))
        {
            if(currentProfile.m_savedInts.ContainsKey(key))
            {
                currentProfile.m_savedInts[key] = (bool)storeValue ? 1 : 0;
            }
            else
            {
                currentProfile.m_savedInts.Add(key, (bool)storeValue ? 1 : 0);
            }
        }
        else if(type == typeof(float))
        {
            if(currentProfile.m_savedFloats.ContainsKey(key))
            {
                currentProfile.m_savedFloats[key] = (float)storeValue;
            }
            else
            {
                currentProfile.m_savedFloats.Add(key, (float)storeValue);
            }
        }
        else if(type == typeof(string))
        {
            if(currentProfile.m_savedStrings.ContainsKey(key))
            {
                currentProfile.m_savedStrings[key] = (string)storeValue;
            }
            else
            {
                currentProfile.m_savedStrings.Add(key, (string)storeValue);
            }
        }
    }

    // Retrieve a value for stored data
    public static object GetValue(string key, object defaultValue)
    {
        Load();

        SaveGameData currentProfile = m_playerSaves[m_currentSaveData];
        // The default's type picks the table, and the result comes back boxed for the caller to
        // cast. Any other default type returns a boxed int 0.
        System.Type type = defaultValue.GetType();
        if(type == typeof(int))
        {
            int value = 0;
            if(!currentProfile.m_savedInts.TryGetValue(key, out value))
            {
                value = (int)defaultValue;
            }
            return value;
        }
        if (type == typeof(bool))
        {
            int value = 0;
            if (!currentProfile.m_savedInts.TryGetValue(key, out value))
            {
                return defaultValue;
            }
            // A stored 1 reads as true; 0 or any other int, such as 2, reads as false.
            return value == 1;
        }
        if(type == typeof(float))
        {
            float value = 0.0f;
            if(!currentProfile.m_savedFloats.TryGetValue(key, out value))
            {
                value = (float)defaultValue;
            }
            return value;
        }
        if(type == typeof(string))
        {
            string value = string.Empty;
            if(!currentProfile.m_savedStrings.TryGetValue(key, out value))
            {
                value = (string)defaultValue;
            }
            return value;
        }
        return 0;
    }
	
	//NOTE: This does not save the data after idf!!
	public static void DeleteCurrentPlayer()
	{
        // Clears the selected profile and rewrites its three PlayerPrefs strings as empty, so
        // "Player0Int" becomes "".
        SaveGameData currentProfile = m_playerSaves[m_currentSaveData];
        currentProfile.Clear();
        currentProfile.SaveKeys();
	}
    
    public static void DeleteKey(string key)
    {
        // The key is removed from all three tables because the same name may sit in any of them.
        // The profile's PlayerPrefs strings are then rewritten.
        SaveGameData currentProfile = m_playerSaves[m_currentSaveData];
        currentProfile.m_savedInts.Remove(key);
        currentProfile.m_savedFloats.Remove(key);
        currentProfile.m_savedStrings.Remove(key);
        currentProfile.SaveKeys();
    }
    // Several different profiles can exist
    private static SaveGameData[] m_playerSaves;
}
