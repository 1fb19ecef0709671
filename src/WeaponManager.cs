/*
 * Serves weapon stats from a Resources prefab, looked up by weapon type and level. The first
 * access to Instance loads the prefab and builds a map from the serialized array; later lookups
 * only read that map.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponManager : MonoBehaviour
{
    public enum WeaponType
    {
        Swatter,
        Zapper
    }

    private static WeaponManager m_instance = null;

    [System.Serializable]
    public class WeaponData
    {
        public WeaponType m_type;
        public int m_level;
        public int m_damage;
        public int m_cost;
        public string m_descriptionKey;
    }

    public WeaponData[] m_weapons;
    Dictionary<int, WeaponData> m_weaponDataMap; //for local data storage

    static public WeaponManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject weaponObj = (GameObject)Resources.Load("Weapon Manager", 
typeof(GameObject));
                m_instance = weaponObj.GetComponent<WeaponManager>();
                m_instance.CreateMap();
            }
            return m_instance;
        }
    }

    public WeaponData GetWeaponData(WeaponType weaponType, int weaponLevel)
    {
        int key = ConvertWeaponToKey(weaponType, weaponLevel);
        WeaponData weaponData = null;
        // Returns null when no entry matches the given type and level.
        m_weaponDataMap.TryGetValue(key, out weaponData);
        return weaponData;
    }

    private int ConvertWeaponToKey(WeaponType weaponType, int weaponLevel)
    {
        // The level goes into the upper bits: Zapper at level 2 gives 1 + (2 << 16) = 1 + 131072 =
        // 131073.
        return ((int)weaponType + (weaponLevel << 16));
    }

    private void CreateMap()
    {
        m_weaponDataMap = new Dictionary<int, WeaponData>(m_weapons.Length);
        foreach (WeaponData data in m_weapons)
        {
            int key = ConvertWeaponToKey(data.m_type, data.m_level);
            // If a type and level pair repeats, the later array entry is kept.
            m_weaponDataMap[key] = data;
        }
    }
}
