using UnityEngine;

public class SelectObject : MonoBehaviour {

	public GameObject m_tegraObject = null;

	public GameObject m_stockObject = null;

	void Start () {

		// Keeps the Tegra object where Shield features are used, else the stock object.
		Destroy(UnityDefines.UseShieldFeatures ? m_stockObject : m_tegraObject);

		this.enabled = false;
	}
}
