/*
 * Saves the clicked object's name as the CountryCode preference, then logs the stored value.
 */
using UnityEngine;
using UnityEngine.UI;

public class Z_LocalasationManager : MonoBehaviour{

	public string country;

	void OnClick()
	{
		country = gameObject.name;
		PlayerPrefs.SetString("CountryCode",country);
		Debug.Log(PlayerPrefs.GetString("CountryCode"));
	}
}
