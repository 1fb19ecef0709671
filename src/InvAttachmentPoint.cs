using UnityEngine;

/// <summary>
/// Attachment point for an equipment slot. Instantiates the attached prefab as a child of this transform.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Create or destroy attachments based on the specified prefab.
	/// Returns the game object of the attached prefab. It's only null when the attachment has been removed.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Passing the current prefab again is a no-op and keeps the existing child.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			if (mChild != null)
			{
				// Destroy is deferred, so the old and new child coexist until the frame ends.
				Destroy(mChild);
			}

			// A null prefab only removes the attachment.
			if (mPrefab != null)
			{
				Transform myTrans = transform;
				mChild = Instantiate(mPrefab, myTrans.position, myTrans.rotation) as GameObject;

				Transform t = mChild.transform;
				t.parent = myTrans;
				// Reset after parenting so the child sits exactly on this point, aligned with it.
				t.localPosition = Vector3.zero;
				t.localRotation = Quaternion.identity;
				t.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
