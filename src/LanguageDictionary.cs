/*
 * Component whose Start and Update methods have empty bodies, so it does nothing.
 */
using UnityEngine;
public class LanguageDictionary : MonoBehaviour {

	void Start()
	{
		
	}
	void Update()
	{
		
	}
}
