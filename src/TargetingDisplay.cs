/*
 * Moves this object onto the target's position each frame while both are active; a null target
 * leaves it still.
 */
using UnityEngine;

public class TargetingDisplay : MonoBehaviour
{
	private GameObject targetObject;

    // Update is called once per frame
    void Update ()
    {
		if(gameObject.activeInHierarchy && targetObject != null && targetObject.activeInHierarchy)
		{
			transform.position = targetObject.transform.position;
        }
    }

    public void SetTarget(GameObject target)
    {
		targetObject = target;
    }
}
