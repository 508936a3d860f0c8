/*
 * Picks the language variant of seven UI sprites once, at scene start, from the device's system
 * language and, for French, Chinese and Spanish, from a country code saved in PlayerPrefs. Each
 * branch gives every sprite its base name plus one suffix, and the first branch that matches wins.
 * Any language, or language and country pair, that no branch matches falls to the English sprites.
 */
using UnityEngine;

public class AR01_LanguageController : MonoBehaviour {
	public UISprite explore;
	public UISprite split;
	public UISprite hydrogen;
	public UISprite lithium;
	public UISprite carbon;
	public UISprite oxygen;
	public UISprite caesium;
	
	/// <summary>
	/// Filled in Start; it is public and so shows in the Inspector, but Start overwrites any value
	/// set there.
	/// </summary>
	public string country;

	// Use this for initialization
	void Start () {

		// PlayerPrefs.GetString returns an empty string when the key was never saved, so with no
		// stored code the French, Chinese and Spanish branches cannot match and those users get
		// English.
		country = PlayerPrefs.GetString("CountryCode");

		// ENGLISH
		if(Application.systemLanguage == SystemLanguage.English){
			explore.spriteName = "exploreAtom_EN";
			split.spriteName = "splitAtom_EN";
			hydrogen.spriteName = "hydrogen_EN";
			lithium.spriteName = "lithium_EN";
			carbon.spriteName = "carbon_EN";
			oxygen.spriteName = "oxygen_EN";
			caesium.spriteName = "caesium_EN";

		}


		// KOREAN
		else if(Application.systemLanguage == SystemLanguage.Korean){
			explore.spriteName = "exploreAtom_KR";
			split.spriteName = "splitAtom_KR";
			hydrogen.spriteName = "hydrogen_KR";
			lithium.spriteName = "lithium_KR";
			carbon.spriteName = "carbon_KR";
			oxygen.spriteName = "oxygen_KR";
			caesium.spriteName = "caesium_KR";
		}


		// FRENCH Canada
		else if(Application.systemLanguage == SystemLanguage.French && country == "CA"){
			explore.spriteName = "exploreAtom_FRCA";
			split.spriteName = "splitAtom_FRCA";
			hydrogen.spriteName = "hydrogen_FRCA";
			lithium.spriteName = "lithium_FRCA";
			carbon.spriteName = "carbon_FRCA";
			oxygen.spriteName = "oxygen_FRCA";
			caesium.spriteName = "caesium_FRCA";
		}




		// Chinese TW, HK
		else if(Application.systemLanguage == SystemLanguage.Chinese && (country == "TW" || country == "HK"))
		{
			// Chinese with TW or HK; other languages with these codes go on to the later branches.
			explore.spriteName = "exploreAtom_TW";
			split.spriteName = "splitAtom_TW";
			hydrogen.spriteName = "hydrogen_TW";
			lithium.spriteName = "lithium_TW";
			carbon.spriteName = "carbon_TW";
			oxygen.spriteName = "oxygen_TW";
			caesium.spriteName = "caesium_TW";
		}

		// Chinese CN
		else if(Application.systemLanguage == SystemLanguage.Chinese && country == "CN"){
			explore.spriteName = "exploreAtom_CN";
			split.spriteName = "splitAtom_CN";
			hydrogen.spriteName = "hydrogen_CN";
			lithium.spriteName = "lithium_CN";
			carbon.spriteName = "carbon_CN";
			oxygen.spriteName = "oxygen_CN";
			caesium.spriteName = "caesium_CN";
		}


		// SPANISH ES
		else if(Application.systemLanguage == SystemLanguage.Spanish && country == "ES"){
			explore.spriteName = "exploreAtom_ES";
			split.spriteName = "splitAtom_ES";
			hydrogen.spriteName = "hydrogen_ES";
			lithium.spriteName = "lithium_ES";
			carbon.spriteName = "carbon_ES";
			oxygen.spriteName = "oxygen_ES";
			caesium.spriteName = "caesium_ES";
		}



		// THAI
		else if(Application.systemLanguage == SystemLanguage.Thai){
			explore.spriteName = "exploreAtom_TH";
			split.spriteName = "splitAtom_TH";
			hydrogen.spriteName = "hydrogen_TH";
			lithium.spriteName = "lithium_TH";
			carbon.spriteName = "carbon_TH";
			oxygen.spriteName = "oxygen_TH";
			caesium.spriteName = "caesium_TH";
		}


		// SLOVENIA
		else if(Application.systemLanguage == SystemLanguage.Slovenian){
			explore.spriteName = "exploreAtom_SI";
			split.spriteName = "splitAtom_SI";
			hydrogen.spriteName = "hydrogen_SI";
			lithium.spriteName = "lithium_SI";
			carbon.spriteName = "carbon_SI";
			oxygen.spriteName = "oxygen_SI";
			caesium.spriteName = "caesium_SI";
		}



		// ELSE
		else{
			// Fallback for every unmatched case, with the same names as the English branch, so a
			// new language needs its own branch above this one.
			explore.spriteName = "exploreAtom_EN";
			split.spriteName = "splitAtom_EN";
			hydrogen.spriteName = "hydrogen_EN";
			lithium.spriteName = "lithium_EN";
			carbon.spriteName = "carbon_EN";
			oxygen.spriteName = "oxygen_EN";
			caesium.spriteName = "caesium_EN";
		}
	}
}
