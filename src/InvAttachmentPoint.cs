using UnityEngine;

/// <summary>
/// This script should be attached to a child object of your character where you want to attach various objects when those items are equipped.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot = InvBaseItem.Slot.None;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach the specified game object as a child, replacing whatever was there before.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Passing the current prefab again keeps and returns the existing instance. Passing null
		// only removes it.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			if (mChild != null) Destroy(mChild);

			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = (GameObject)Instantiate(mPrefab, t.position, t.rotation);
				Transform ct = mChild.transform;
				// Parenting keeps the world transform, so local values are reset afterwards to sit
				// the child exactly on this point at unit scale.
				ct.parent = t;
				ct.localPosition = Vector3.zero;
				ct.localRotation = Quaternion.identity;
				ct.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
