/*
 * Fills a purchase panel with localized texts, prices and a button sprite. Awake runs Reader and
 * then updateView, and that order is required because updateView indexes the list Reader builds.
 * Reader parses the languages XML from Resources into one dictionary per language element. It also
 * sets currentLanguage to the position of the entry whose Name equals Application.systemLanguage.
 * updateView reads stored price strings under the GameManager SKU keys, picks the unlock text,
 * price and sprite by itemsType, loads a font chosen by system language, and writes the results
 * into the UILabel components and the ButtonSprite child of buttonBuyItems.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class XmlLanguagesReader : MonoBehaviour 
{
	public TextAsset dictonary = null;
	public string languageName;
	
	/// <summary>
	/// Keeps its prior value, 0 unless set in the Inspector, when no language Name matches the
	/// system language; if several match, the last one wins.
	/// </summary>
	public int currentLanguage;
	
	/// <summary>
	/// Holds one dictionary per language element in file order, so a dictionary's index is the
	/// value stored in currentLanguage.
	/// </summary>
	List<Dictionary<string,string>> languages = new List<Dictionary<string, string>>(); 
	
	public PurchaseItems itemsType;
	
	public GameObject buttonBuyItems;
	
	public GameObject labelAdRewards;
	private string sAdRewards;
	
	public GameObject labelBuyPremium;
	private string sPremium;
	
	public GameObject labelUnlockAllItems;
	private string sAllItems; 
	
	/// <summary>
	/// Rebuilt for each language in Reader and added to the list by reference, so afterwards it
	/// points at the last language's texts.
	/// </summary>
	private Dictionary<string,string> languageTexts;
	
	public GameObject labelPremiumPrice;
	string premiumPrice;
	
	public GameObject labelItemsPrice;
	string fruitsPrice;
	string creamsPrice;
	string cookiesPrice;
	string candiesPrice;
	string toppingPrice;
	string tableclothsPrice;
	string cupsPrice;
	string traysPrice;
	string floursPrice;
	string backgroundsPrice;
	
	/// <summary>
	/// Sprite name chosen by itemsType in updateView and applied at its end.
	/// </summary>
	string buttonSpriteName;
	
	public void Reader()
	{
		// Resources.Load returns null when no asset named languages exists in a Resources folder,
		// and reading its text then throws.
		TextAsset xmlLanguages = (TextAsset)Resources.Load("languages");
		 
		Debug.Log("check Languages file "+(xmlLanguages != null));
		
		XmlDocument xmlDoc = new XmlDocument();
		// A null XmlResolver keeps the parser from fetching external DTDs or entities.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(xmlLanguages.text);
		
		// Matches language elements at any depth, in document order.
		XmlNodeList LanguagesList = xmlDoc.GetElementsByTagName("language");
		int index = 0;
		
		foreach (XmlNode languageInfo in LanguagesList) 
		{
			XmlNodeList languageContent = languageInfo.ChildNodes;
			languageTexts = new Dictionary<string,string>();
			
			foreach (XmlNode l in languageContent)
			{
				if(l.Name.Equals("Name"))
				{
					Debug.Log("check systemLanguage: "+Application.systemLanguage.ToString());
					
					// Exact, case-sensitive match against the enum name; for example, a Name of
					// English matches SystemLanguage.English.
					if(Application.systemLanguage.ToString().Equals(l.InnerText))
					{
						currentLanguage = index;
					}
					
					// Dictionary.Add throws on a repeated key, so each language may hold each
					// recognized tag only once; other tags are skipped.
					languageTexts.Add(l.Name,l.InnerText);
				}
				
				if(l.Name.Equals("AdReward")) languageTexts.Add(l.Name,l.InnerText);
				if(l.Name.Equals("BuyPremium")) languageTexts.Add(l.Name,l.InnerText);
				if(l.Name.Equals("UnlockFlours")) languageTexts.Add(l.Name,l.InnerText);	
				if(l.Name.Equals("UnlockCups")) languageTexts.Add(l.Name,l.InnerText);
				if(l.Name.Equals("UnlockSprinkles")) languageTexts.Add(l.Name,l.InnerText);
				if(l.Name.Equals("UnlockCandies")) languageTexts.Add(l.Name,l.InnerText);
				if(l.Name.Equals("UnlockFruits")) languageTexts.Add(l.Name,l.InnerText);
				if(l.Name.Equals("UnlockCookies")) languageTexts.Add(l.Name,l.InnerText);
				if(l.Name.Equals("UnlockTrays")) languageTexts.Add(l.Name,l.InnerText);
				if(l.Name.Equals("UnlockBackgrounds")) languageTexts.Add(l.Name,l.InnerText);
				if(l.Name.Equals("UnlockCreams")) languageTexts.Add(l.Name,l.InnerText);
				if(l.Name.Equals("UnlockTablecloths")) languageTexts.Add(l.Name,l.InnerText);
			}
			
			languages.Add(languageTexts);
			
			// Counts every language element, so the count matches the element's position in the
			// list.
			index++;
		}
	}
	 
	void Awake () 
	{
		Reader();
		updateView();
	}
	
	void Update () 
	{
	}

	/// <summary>
	/// Public, so it can be called again after itemsType changes to refresh the panel.
	/// </summary>
	public void updateView()
	{ 
		Debug.Log("check font name "+labelAdRewards.GetComponent<UILabel>().font.ToString());
		
		premiumPrice = Preferences.GetString(GameManager.Price_SKU_Premium);
		fruitsPrice = Preferences.GetString(GameManager.Price_SKU_Fruits);
		creamsPrice = Preferences.GetString(GameManager.Price_SKU_Creams);
		cookiesPrice = Preferences.GetString(GameManager.Price_SKU_Cookies);
		candiesPrice = Preferences.GetString(GameManager.Price_SKU_Candies);
		toppingPrice = Preferences.GetString(GameManager.Price_SKU_Topping);
		tableclothsPrice = Preferences.GetString(GameManager.Price_SKU_Tablecloths);
		cupsPrice = Preferences.GetString(GameManager.Price_SKU_Cups);
		traysPrice = Preferences.GetString(GameManager.Price_SKU_Trays);
		floursPrice = Preferences.GetString(GameManager.Price_SKU_Flours);
		backgroundsPrice = Preferences.GetString(GameManager.Price_SKU_Backgrounds);
		
		
		
		// The indexer throws if currentLanguage is outside the list, as with a file that has no
		// language elements; a missing key leaves the string null, so its label gets null text.
		languages[currentLanguage].TryGetValue("Name", out languageName);
		
		languages[currentLanguage].TryGetValue("AdReward", out sAdRewards);
		
		languages[currentLanguage].TryGetValue("BuyPremium", out sPremium);
		
		
		Debug.Log("Check itemType "+itemsType.ToString());
		
		// An itemsType with no case keeps sAllItems and buttonSpriteName from the previous call
		// (null on the first) and leaves the price label as it was.
		switch(itemsType)
		{
		case PurchaseItems.buy_fruits:
			languages[currentLanguage].TryGetValue("UnlockFruits", out sAllItems);
			labelItemsPrice.GetComponent<UILabel>().text = fruitsPrice;
			buttonSpriteName = "panel_kupna_owoce";
			break;
		case PurchaseItems.buy_creams:
			languages[currentLanguage].TryGetValue("UnlockCreams", out sAllItems);
			labelItemsPrice.GetComponent<UILabel>().text = creamsPrice;
			buttonSpriteName = "panel_kupna_kremy";
			break;
		case PurchaseItems.buy_cookies:
			languages[currentLanguage].TryGetValue("UnlockCookies", out sAllItems);
			labelItemsPrice.GetComponent<UILabel>().text = cookiesPrice;
			buttonSpriteName = "panel_kupna_ciastka";
			break;
		case PurchaseItems.buy_candy:
			languages[currentLanguage].TryGetValue("UnlockCandies", out sAllItems);
			labelItemsPrice.GetComponent<UILabel>().text = candiesPrice;
			buttonSpriteName = "panel_kupna_cukierki";
			break;
		case PurchaseItems.buy_topping:
			languages[currentLanguage].TryGetValue("UnlockSprinkles", out sAllItems);
			labelItemsPrice.GetComponent<UILabel>().text = toppingPrice;
			buttonSpriteName = "panel_kupna_posypki";
			break;
		case PurchaseItems.buy_tablecloth:
			languages[currentLanguage].TryGetValue("UnlockTablecloths", out sAllItems);
			labelItemsPrice.GetComponent<UILabel>().text = tableclothsPrice;
			buttonSpriteName = "panel_kupna_obrusy";
			break;
		// buy_shape is paired with the UnlockCups text and the cups price, and buy_plates below
		// with UnlockTrays and the trays price.
		case PurchaseItems.buy_shape:
			languages[currentLanguage].TryGetValue("UnlockCups", out sAllItems);
			labelItemsPrice.GetComponent<UILabel>().text = cupsPrice;
			buttonSpriteName = "panel_kupna_foremki";
			break;
		case PurchaseItems.buy_flour:
			languages[currentLanguage].TryGetValue("UnlockFlours", out sAllItems);
			labelItemsPrice.GetComponent<UILabel>().text = floursPrice;
			buttonSpriteName = "panel_kupna_button_03";
			break;
		case PurchaseItems.buy_plates:
			languages[currentLanguage].TryGetValue("UnlockTrays", out sAllItems);
			labelItemsPrice.GetComponent<UILabel>().text = traysPrice;
			buttonSpriteName = "panel_kupna_talerze";
			break;
		case PurchaseItems.buy_backgrounds:
			languages[currentLanguage].TryGetValue("UnlockBackgrounds", out sAllItems);
			labelItemsPrice.GetComponent<UILabel>().text = backgroundsPrice;
			buttonSpriteName = "panel_kupna_tla";
			break;
		}
		
		// Russian switches the three text labels to the nk15font bitmap font; every other language
		// gets the chocoplain32font TrueType font.
		if(Application.systemLanguage.ToString().Equals("Russian"))
		{
			labelAdRewards.GetComponent<UILabel>().bitmapFont = Resources.Load<UIFont>("Prefabs/nk15font");
			labelBuyPremium.GetComponent<UILabel>().bitmapFont = Resources.Load<UIFont>("Prefabs/nk15font");
			labelUnlockAllItems.GetComponent<UILabel>().bitmapFont = Resources.Load<UIFont>("Prefabs/nk15font");
		}
		else
		{
			labelAdRewards.GetComponent<UILabel>().trueTypeFont = Resources.Load<Font>("Prefabs/chocoplain32font");
			labelBuyPremium.GetComponent<UILabel>().trueTypeFont = Resources.Load<Font>("Prefabs/chocoplain32font");
			labelUnlockAllItems.GetComponent<UILabel>().trueTypeFont = Resources.Load<Font>("Prefabs/chocoplain32font");
		}
		
		// Texts are written after the fonts are set, and the sprite name applied next comes from
		// the switch above.
		labelPremiumPrice.GetComponent<UILabel>().text = premiumPrice;
		labelAdRewards.GetComponent<UILabel>().text = sAdRewards;
		labelBuyPremium.GetComponent<UILabel>().text = sPremium;
		labelUnlockAllItems.GetComponent<UILabel>().text = sAllItems;
		(buttonBuyItems.transform.Find("ButtonSprite").gameObject.GetComponent<UISprite>()).spriteName = buttonSpriteName;
		
	}
}
