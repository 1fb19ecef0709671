/*
 * On start, shows the GameManager's score popup by activating it.
 */
using UnityEngine;

public class FindScoreScreen : MonoBehaviour
{
    void Start()
    {
        GameManager.Instance.m_scorePopup.SetActive(true);    
    }
}
