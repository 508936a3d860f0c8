/*
 * Picks a website address into site from the stored country code and system language, using
 * strings set on the component. Awake reads the code so it is ready when Start makes the choice.
 * French-language devices in Canada get their own site before the country switch; otherwise each
 * listed code maps to one field and anything else falls back to a fixed address.
 */
using UnityEngine;


public class websiteSelection : MonoBehaviour
{
	/*------------------------------
		PUBLIC VARS
	------------------------------*/
	public string UnitedKingdomSite = string.Empty;
	public string CzechSite = string.Empty;
	public string DanishSite = string.Empty;
	public string GermanSite = string.Empty;
	public string AustralianSite = string.Empty;
	public string SpanishSite;
	public string LatinAmericanSite = string.Empty;
	public string MexicanSite = string.Empty;
	public string FinnishSite = string.Empty;
	public string FrenchSite = string.Empty;
	public string HungarianSite = string.Empty;
	public string ItalianSite = string.Empty;
	public string JapaneseSite = string.Empty;
	public string KoreanSite = string.Empty;
	public string MalaySite = string.Empty;
	public string DutchSite = string.Empty;
	public string PolishSlovacSite = string.Empty;
	public string ThaiSite = string.Empty;
	public string TurkishSite = string.Empty;
	public string CanadianSite = string.Empty;
	public string TaiwanSite = string.Empty;
	public string NorwaySite = string.Empty;
	public string BrazilSite = string.Empty;
	public string USSite = string.Empty;
	public string FrenchCanadianSite = string.Empty;
	public string ChineseSite = string.Empty;
	public string SlovenianSite;

	/*------------------------------
		PRIVATE VARS
	------------------------------*/
	private string country;
	
	/*------------------------------
		MONO METHODS
	------------------------------*/

		public string site; 
	
	private void Awake()
	{
		// A missing key yields an empty string, which reaches the default case.
		country = PlayerPrefs.GetString("CountryCode");
		
	}


	private void Start()
	{
		// This check comes first, so CA with French picks FrenchCanadianSite while CA in any other
		// language reaches CanadianSite below.
		if (Application.systemLanguage == SystemLanguage.French && country == "CA")
		{
			site = FrenchCanadianSite;
		}
		else
		{
			switch (country)
			{

			// String cases are compared case-sensitively, so a lowercase code such as gb would
			// reach the default.
			case "GB":
				site = UnitedKingdomSite;
				break;

			case "US":
				site = USSite;
				break;
				
			case "CZ":
				site = CzechSite;
				break;
				
			case "DK":
				site = DanishSite;
				break;
				
			case "DE":
				site = GermanSite;
				break;
				
			case "AU":
				site = AustralianSite;
				break;
				
			// New Zealand shares the Australian site.
			case "NZ":
				site = AustralianSite;
				break;
			case "ES":
				site = SpanishSite;
				break;

			// Only Venezuela maps to the Latin American site; Mexico has its own.
			case "VE":
				site = LatinAmericanSite;
				break;

				
			case "MX":
				site = MexicanSite;
				break;

				
			case "FI":
				site = FinnishSite;
				break;

				
			case "FR":
				site = FrenchSite;
				break;

				
			case "HU":
				site = HungarianSite;
				break;

				
			case "IT":
				site = ItalianSite;
				break;

				
			case "JP":
				site = JapaneseSite;
				break;

				
			case "KR":
				site = KoreanSite;
				break;

				
			case "MY":
				site = MalaySite;
				break;

				
			case "NL":
				site = DutchSite;
				break;

				
			// Belgium shares the Dutch site, Slovakia shares the Polish one, and Hong Kong below
			// shares the Taiwan one.
			case "BE":
				site = DutchSite;
				break;

				
			case "PL":
				site = PolishSlovacSite;
				break;
				
			case "SK":
				site = PolishSlovacSite;
				break;
				
			case "TH":
				site = ThaiSite;
				break;
				
			case "TR":
				site = TurkishSite;
				break;
				
			case "CA":
				site = CanadianSite;
				break;
				
			case "TW":
				site = TaiwanSite;
				break;
				
			case "BR":
				site = BrazilSite;
				break;
				
			case "HK":
				site = TaiwanSite;
				break;

				
			case "NO":
				site = NorwaySite;
				break;
				
			case "CN":
				site = ChineseSite;
				break;

				
			case "SI":
				site = SlovenianSite;
				break;
				
			// Any code not listed, including the empty string, uses this fixed address.
			default:
				site = "http://www.publisher.example/products/iscience";
				break;
			}
		}
	}
}
