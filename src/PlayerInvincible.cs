/*
 * When this component starts, it sets m_invincible on the player object's Health component.
 */
using UnityEngine;

public class PlayerInvincible : MonoBehaviour
{
    private void Start()
    {
        GameManager.Instance.PlayerObject.GetComponent<Health>().m_invincible = true;
    }
}
