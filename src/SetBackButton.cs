/*
 * On click, makes m_nextBackButton the manager's current back button and sets the cancel button
 * too.
 */
using UnityEngine;

public class SetBackButton : MonoBehaviour
{
    public BackButtonManager m_backButtonManager;
    public GameObject m_nextBackButton;
    public GameObject m_cancelButton;

    void OnClick()
    {
        m_backButtonManager.CurrentBackButton = m_nextBackButton;
        // With no separate cancel button assigned, the next back button also serves as cancel.
        if (m_cancelButton == null)
        {
            m_backButtonManager.CurrentCancelButton = m_nextBackButton;
        }
        else
        {
            m_backButtonManager.CurrentCancelButton = m_cancelButton;
        }
    }
}
