/*
 * Passes damage this part receives to its parent MultiPartObject, which must first be set through
 * SetMultiPartObject.
 */
using UnityEngine;

public class MultiPartObjectPart : MonoBehaviour
{
    GameObject m_damageEventReceiver;
    MultiPartObject m_multiPartObject;

    void TakeDamage(DamageInfo damageInfo)
    {
        m_multiPartObject.TakeDamage(damageInfo, this);
    }

    public void SetMultiPartObject(MultiPartObject parent)
    {
        m_multiPartObject = parent;
    }
}
