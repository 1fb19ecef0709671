using UnityEngine;

public class SelectObject : MonoBehaviour {

	public GameObject m_tegraObject = null;

	public GameObject m_stockObject = null;

	void Start () {

		// Always removes the Tegra object; the stock object stays in the scene.
		Destroy(m_tegraObject);

		this.enabled = false;
	}
}
