/*
 * Keeps one persistent GameManager that carries the player's current cake choices between scenes
 * and wraps a few Android calls. The flour value given to SetFlourType decides both the cake tint
 * and the cake enum value. Fruit type and the four cup sprite names are stored exactly as set, and
 * other scenes read them back through the getters on Instance. Awake or the Instance getter
 * establishes the single instance, and on handheld devices Awake also caches the Unity activity
 * and application context that the toast code needs. The static helpers share an image through an
 * Android send intent, insert a texture into the device media store and load PNG files from disk.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Single shared instance, assigned by whichever of Awake or the Instance getter runs first.
	/// </summary>
	private static GameManager instance;
	/// <summary>
	/// Flour choice, where -1 means none has been chosen yet.
	/// </summary>
	private int m_iFlourType;
	private FruitsType m_fruitsType;
	private Color m_colorCake;
	/// <summary>
	/// Four cup slots indexed 0 to 3; SetCupSprite and GetCupSprite throw for any other index.
	/// </summary>
	private string[] m_arrsCupsSprites = new string[4];
	private CakesEnum currentCake;

	public static string AdmobBannerUnitIdKey = "admob_unitId";
	public static string FacebookBannerUnitIdKey = "facebook_unitId";

	/// <summary>
	/// String keys for stored settings; LocalGalleryManager passes PremiumKey and NoAdsKey to
	/// Preferences.GetBool to decide whether to show a banner.
	/// </summary>
	public static string PremiumKey = "cupcake-premium";
	public static string NoAdsKey = "cupcake-no-ads";
	public static string FloursUnlocked = "flours_unlocked";
	public static string CookiesUnlocked = "cookies_unlocked";
	public static string ToppingUnlocked = "topping_unlocked";
	public static string FruitsUnlocked = "fruits_unlocked";
	public static string CupsUnlocked = "cups_unlocked";
	public static string CandiesUnlocked = "candies_unlocked";
	public static string TraysUnlocked = "trays_unlocked";
	public static string CreamsUnlocked = "creams_unlocked";
	public static string TableclothsUnlocked = "tablecloths_unlocked";
	public static string BackgroundsUnlocked = "backgrounds_unlocked";


	public static string Price_SKU_Premium = "price_sku_premium";
	public static string Price_SKU_NoAds = "price_sku_no_ads";
	public static string Price_SKU_Flours = "price_sku_flours";
	public static string Price_SKU_Cookies = "price_sku_cookies";
	public static string Price_SKU_Cups = "price_sku_cups";
	public static string Price_SKU_Candies = "price_sku_candies";
	public static string Price_SKU_Topping = "price_sku_topping";
	public static string Price_SKU_Fruits = "price_sku_fruits";
	public static string Price_SKU_Trays = "price_sku_trays";
	public static string Price_SKU_Creams = "price_sku_creams";
	public static string Price_SKU_Tablecloths = "price_sku_tablecloths";
	public static string Price_SKU_Backgrounds = "price_sku_backgrounds";

	// Use this for initialization
	void Awake () 
	{
		// A second GameManager created in a later scene destroys its own GameObject, so only the
		// first survives; DontDestroyOnLoad keeps the survivor alive across scene loads.
		if (instance == null)
			instance = this;
		else if (instance != this)
			Destroy(gameObject);   

		DontDestroyOnLoad(gameObject);

		SetStartValues();

		currentCake = CakesEnum.decorating_muffin_01_zwykly;
		m_fruitsType = FruitsType.fruits_0_not_chosen;

		// The Android handles are fetched only on handheld devices, and showToastOnUiThread uses
		// activity and context, so it relies on this step having run.
		if(SystemInfo.deviceType == DeviceType.Handheld)
		{
			unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			context = activity.Call<AndroidJavaObject>("getApplicationContext");
		}
	}

	public static GameManager Instance
	{
		get
		{
			// Lazy lookup: reuse a GameManager already in the scene, otherwise add one to a new
			// GameObject that is hidden from the hierarchy and not saved with the scene.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(GameManager)) as GameManager;  
				
				if (instance == null) 
				{
					GameObject go = new GameObject();
					go.hideFlags = HideFlags.HideAndDontSave;
					instance = go.AddComponent(typeof(GameManager)) as GameManager; 
				}
			}
			
			return instance;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
				
	}

	/// <summary>
	/// Resets the choices to their defaults: no flour (-1), a white tint, no fruit, one sprite name
	/// for cup slots 0 and 1 and another for slots 2 and 3, and the first cake value.
	/// </summary>
	void SetStartValues()
	{
		m_iFlourType = -1;
		m_colorCake = Color.white;
		m_fruitsType = FruitsType.fruits_0_not_chosen;

		SetCupSprite(0,"Foremka_03");
		SetCupSprite(1,"Foremka_03");
		SetCupSprite(2,"Foremka_01");
		SetCupSprite(3,"Foremka_01");

		currentCake = CakesEnum.decorating_muffin_01_zwykly;
	}

	static AndroidJavaClass unityPlayer; 
	static AndroidJavaObject activity;
	AndroidJavaObject context; 

	/// <summary>
	/// runOnUiThread takes a runnable with no arguments, so the message is stored in toastString
	/// first and read back by showToast on the Android UI thread.
	/// </summary>
	public void showToastOnUiThread(string toastString)
	{
		this.toastString = toastString; 
		activity.Call("runOnUiThread", new AndroidJavaRunnable(showToast)); 
	} 

	string toastString = string.Empty; 

	void showToast() 
	{ 
		if(Application.platform == RuntimePlatform.Android) 
		{ 
			AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast"); 
			AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", toastString); 
			AndroidJavaObject toast = toastClass.CallStatic<AndroidJavaObject>("makeText", context, javaString, toastClass.GetStatic<int>("LENGTH_SHORT")); 
			toast.Call("show"); 
		} 
	} 

	public int GetFlourType()
	{
		Debug.Log ("GetFlourType " + m_iFlourType);
		return m_iFlourType;
	}

	/// <summary>
	/// Each flour value from 1 to 9 picks a tint built from 0–255 channel values divided by 255,
	/// plus the matching cake. For example, 2 gives (229, 177, 177)/255, which is about (0.898,
	/// 0.694, 0.694). Any other value, including -1 and 0, falls to the default, which repeats case
	/// 1. The raw value is stored even when it is out of range, so GetFlourType returns it
	/// unchanged.
	/// </summary>
	public void SetFlourType(int iValue)
	{
		Debug.Log ("SetFlourType " + iValue);
		m_iFlourType = iValue;
		switch (m_iFlourType) 
		{
			case 1:
				m_colorCake = new Color(227f/255f,213f/255f,178f/255f);
				currentCake = CakesEnum.decorating_muffin_01_zwykly;
				break;
			case 2:
				m_colorCake = new Color(229f/255f,177f/255f,177f/255f);
				currentCake = CakesEnum.decorating_muffin_02_truskawka;
				break;
			case 3:
				m_colorCake = new Color(237f/255f,231f/255f,171f/255f);
				currentCake = CakesEnum.decorating_muffin_03_banan;
				break;
			case 4:
				m_colorCake = new Color(178f/255f,236f/255f,148f/255f);
				currentCake = CakesEnum.decorating_muffin_04_jablko;
				break;
			case 5:
				m_colorCake = new Color(1f,209f/255f,151f/255f);
				currentCake = CakesEnum.decorating_muffin_05_pomarancza;
				break;
			case 6:
				m_colorCake = new Color(1f,123f/255f,134f/255f);
				currentCake = CakesEnum.decorating_muffin_06_wisnia;
				break;
			case 7:
				m_colorCake = new Color(172f/255f,172f/255f,234f/255f);
				currentCake = CakesEnum.decorating_muffin_07_jagoda;
				break;
			case 8:
				m_colorCake = new Color(134f/255f,97f/255f,90f/255f);
				currentCake = CakesEnum.decorating_muffin_08_czekolada;
				break;
			case 9:
				m_colorCake = new Color(213f/255f,209f/255f,196f/255f);
				currentCake = CakesEnum.decorating_muffin_09_kokos;
				break;
			default:
				m_colorCake = new Color(227f/255f,213f/255f,178f/255f);
				currentCake = CakesEnum.decorating_muffin_01_zwykly;
				break;
		}
	}

	public FruitsType GetFruitsType()
	{
		return m_fruitsType;
	}

	public void SetFruitsType(FruitsType fruitsType)
	{
		m_fruitsType = fruitsType;
	}

	public Color GetCakeColor()
	{
		return m_colorCake;
	}

	public CakesEnum GetCakeType()
	{
		return currentCake;
	}

	/// <summary>
	/// True for each named fruit type from 1 to 8; false when no fruit is chosen or for any other
	/// value.
	/// </summary>
	public bool CanCutFruits()
	{
		bool bOut = false;
		switch (m_fruitsType)
		{
			case FruitsType.fruits_1_apples:
			case FruitsType.fruits_2_banans:
			case FruitsType.fruits_3_peaches:
			case FruitsType.fruits_4_ananas:
			case FruitsType.fruits_5_strawberries:
			case FruitsType.fruits_6_pear:
			case FruitsType.fruits_7_watermelon:
				bOut = true;
				break;
			case FruitsType.fruits_8_plum:
				bOut = true;
				break;
			case FruitsType.fruits_0_not_chosen:
				bOut = false;
				break;
			default:
				bOut = false;
				break;
		}

		return bOut;
	}

	public void SetCupSprite(int iCupSlot,string sSpriteName)
	{
		m_arrsCupsSprites[iCupSlot] = sSpriteName;
	}

	public string GetCupSprite(int iCupSlot)
	{
		Debug.Log ("Get iCupSLOT: " + iCupSlot);
		return m_arrsCupsSprites[iCupSlot];
	}

	public static void ShareImage( string imageFileName, string subject, string title, string message)
	{
		var intentClass = new AndroidJavaClass("android.content.Intent");
		var intentObject = new AndroidJavaObject("android.content.Intent");

		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "image/*");

		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"),subject);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"),title);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"),message);

		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject jniFile = new AndroidJavaObject("java.io.File", imageFileName);
		AndroidJavaObject jImgUri = uriClass.CallStatic<AndroidJavaObject>("fromFile", jniFile );

		// The image is attached as EXTRA_STREAM only when the file exists, so a missing file still
		// sends the text extras, just without an image.
		bool bIsFileExist = jniFile.Call<bool>("exists");
		Debug.Log("File exist : " + bIsFileExist);

		if (bIsFileExist)
		{
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), jImgUri );
		}

		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

		currentActivity.Call("startActivity", intentObject);
		currentActivity.Call("shareImageComplete");
	}
	/// <summary>
	/// Converts the texture to an Android Bitmap and inserts it through
	/// MediaStore.Images.Media.insertImage with the given title and description, then returns the
	/// string that call gives back. It also overwrites the static unityPlayer and activity fields
	/// that the toast code shares.
	/// </summary>
	public static string SaveImageToGallery(Texture2D texture2D,string title, string description){
		unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		using (var mediaClass = new AndroidJavaClass(MediaStoreImagesMediaClass))
		{
			using (var contentResolver = activity.Call<AndroidJavaObject>("getContentResolver"))
			{
				AndroidJavaObject bitmap = Texture2DToAndroidBitmap(texture2D);

				string imageUrl=mediaClass.CallStatic<string>("insertImage", contentResolver, bitmap, title,description);

				return imageUrl;
			}
		}
		
	}

	private const string MediaStoreImagesMediaClass = "android.provider.MediaStore$Images$Media";
	/// <summary>
	/// Goes through PNG bytes: Unity encodes the texture, then BitmapFactory.decodeByteArray
	/// decodes the whole array, from offset 0, into a Bitmap.
	/// </summary>
	public static  AndroidJavaObject Texture2DToAndroidBitmap(Texture2D texture2D)
	{
		byte[] encodedTexture = texture2D.EncodeToPNG();
		using (AndroidJavaClass bitmapFactory = new AndroidJavaClass("android.graphics.BitmapFactory"))
		{
			return bitmapFactory.CallStatic<AndroidJavaObject>("decodeByteArray", encodedTexture, 0, encodedTexture.Length);
		}
	}


	/// <summary>
	/// Returns null when the file does not exist. The 2×2 size is only a placeholder, because
	/// LoadImage replaces the texture's size and contents with those of the decoded file.
	/// </summary>
	public static Texture2D LoadPNG(string filePath) 
	{ 
		Texture2D tex = null; 
		
		if (System.IO.File.Exists(filePath)) 
		{ 
			Debug.Log("File "+ filePath+ " exists"); 
			byte[] fileData = System.IO.File.ReadAllBytes(filePath); 
			tex = new Texture2D(2, 2); 
			tex.LoadImage(fileData); 
		} 
		else 
		{ 
			Debug.Log("File "+ filePath+ " not exists"); 
		} 
		return tex; 
	} 
}
