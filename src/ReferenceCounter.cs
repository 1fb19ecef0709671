using UnityEngine;
using System.Collections;

/*
	Class to count references to the owner of the class
*/
public class ReferenceCounter
{
	private ArrayList m_refs;

	public ReferenceCounter()
    {
		m_refs = new ArrayList();
	}

	public void AddReference(object owner)
    {
		// Duplicates are ignored, so one RemoveReference clears an owner no matter how often it
		// was added.
		if(!m_refs.Contains(owner))
        {
			m_refs.Add(owner);
		}
	}

	public void RemoveReference(object owner)
    {
		m_refs.Remove(owner);
	}

	public bool HasReferences()
    {
		return m_refs.Count > 0;
	}
}
