/*
 * Captures the overview camera's render texture when a touch lands on this button, then saves,
 * shares or previews it, choosing the action by this GameObject's name. LateUpdate raycasts the
 * first touch and starts the TakeScreenShot coroutine. That coroutine renders the camera, reads
 * and encodes the pixels, and for the gallery buttons also makes a scaled thumbnail with
 * ResizeTexture. The encoded bytes are kept in fields so that showScreenshot and the file writes
 * use the same image. Android calls go through the activity and context cached in Start, which
 * sets them only on handheld devices.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class ScreenCapture : MonoBehaviour
{
    public enum ImageFilterMode : int
    {
        Nearest = 0,
        Biliner = 1,
        Average = 2
    }

    public RenderTexture overviewTexture;

    private GameObject OVcamera;

    private string path = string.Empty;
    private string galleryThumbsPath = string.Empty;

    public string destinationPath = string.Empty;

    public bool saveAsJPG;

    public GameObject Container_Stage3;

    public GameObject FBShareDialog;

    public GameObject dialogsManager;

    public GameObject bannerItemView;

    private RaycastHit hit;
    /// <summary>
    /// These hold the last encoded full image and thumbnail; they persist between captures and are
    /// read by showScreenshot and the file writes.
    /// </summary>
    private byte[] bytes;
    private byte[] bytesGalleryThumb;

    private GameObject btnSaveToGallery;
    private GameObject btnSaveJPG;
    private GameObject btnShare;

    private string hitName;

    private CCAdsManager adsManager;

    AndroidJavaClass UnityPlayer;
    AndroidJavaObject currentActivity;
    AndroidJavaObject context;
    /// <summary>
    /// Holds the text for showToast, which runs as a parameterless Java runnable and so cannot take
    /// it as an argument.
    /// </summary>
    string toastString;

    private GameObject texScreenshotObject;


    private void Start()
    {
        // Ads and Android objects are set up only on handheld devices; elsewhere currentActivity
        // and context stay null.
        if (SystemInfo.deviceType == DeviceType.Handheld)
        {
            adsManager = GameObject.FindGameObjectWithTag("cc_ads_manager").GetComponent<CCAdsManager>();
            adsManager.onInterstitialEnded = OnInterstitialEnded;

            UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
        }

        OVcamera = GameObject.FindGameObjectWithTag("OverviewCamera");

        // Transform.Find with a plain name looks only at direct children, so these buttons must
        // sit directly under Container_Stage3.
        btnSaveToGallery = Container_Stage3.transform.Find("BtnSaveToGallery").gameObject;
        btnSaveJPG = Container_Stage3.transform.Find("BtnSaveJPG").gameObject;
        btnShare = Container_Stage3.transform.Find("BtnShare").gameObject;

        texScreenshotObject = GameObject.Find("TexScreenshot");
    }

    public void OnClick()
    {
    }

    void Update()
    {
    }

    private void LateUpdate()
    {
        if(SystemInfo.deviceType == DeviceType.Desktop) {
            
        }
        else if (SystemInfo.deviceType == DeviceType.Handheld && !FBShareDialog.activeSelf && Input.touchCount > 0)  {
            Ray ray = UICamera.mainCamera.ScreenPointToRay (Input.GetTouch(0).position);
            // The hit counts when the collider's GameObject has the same name as this one, not
            // only when it is this object. It also requires that this is the frame the first touch
            // begins.
            if (Physics.Raycast (ray, out hit)
                && hit.transform != null
                && this.gameObject.name.Equals (hit.collider.gameObject.name)
                && Input.touches[0].phase == TouchPhase.Began) {
                bannerItemView.SetActive (false);
                StartCoroutine (TakeScreenShot ());
                hitName = hit.collider.gameObject.name;
            }
        }
    }

    /// <summary>
    /// Builds names like screen_1280x720_ followed by the local time as yyyy-MM-dd_HH-mm-ss. The
    /// public gallery button always gets .png; other buttons get .jpg or .png depending on
    /// saveAsJPG.
    /// </summary>
    private string fileName(int width, int height)
    {
        if(this.gameObject.name.Equals("BtnShareToPublicGallery"))
            return string.Format("screen_{0}x{1}_{2}.png", width, height, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));

        if(saveAsJPG)
        {
            return string.Format("screen_{0}x{1}_{2}.jpg", width, height, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
        }
        else
        {
            return string.Format("screen_{0}x{1}_{2}.png", width, height, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
        }
    }

    public IEnumerator TakeScreenShot()
    {
        // Lets frames pass after LateUpdate hid the banner, before the capture.
        yield return new WaitForSeconds(0.2f);
        Camera camOV = OVcamera.GetComponent<Camera>();
        // ReadPixels copies from RenderTexture.active, so the camera's target is made active
        // first. The previously active texture is restored only after the later 0.5 s wait.
        RenderTexture currentRT = RenderTexture.active;

        RenderTexture.active = camOV.targetTexture;
        camOV.Render();

        // RGB24 without mipmaps, so the capture has no alpha channel.
        Texture2D imageOverview = new Texture2D(camOV.targetTexture.width, camOV.targetTexture.height, TextureFormat.RGB24, false);
        imageOverview.ReadPixels(new Rect(0, 0, camOV.targetTexture.width, camOV.targetTexture.height), 0, 0);
        imageOverview.Apply();

        // The gallery buttons read the pixels again and make a thumbnail at 0.5 or 0.44 scale; for
        // a 1280x720 target, 0.44 gives 563x317 after rounding.
        if(this.gameObject.name.Equals("BtnSaveToGallery"))
        {
            imageOverview = new Texture2D(camOV.targetTexture.width, camOV.targetTexture.height, TextureFormat.RGB24, false);
            imageOverview.ReadPixels(new Rect(0, 0, camOV.targetTexture.width, camOV.targetTexture.height), 0, 0);
            imageOverview.Apply();

            Texture2D resizedImage = ResizeTexture(imageOverview, ImageFilterMode.Biliner, 0.5f, 0.5f);
            bytesGalleryThumb = resizedImage.EncodeToPNG();
            string filenameThumb = fileName(Convert.ToInt32(resizedImage.width), Convert.ToInt32(resizedImage.height));

            yield return new WaitForSeconds(0.2f);
        }
        else if(this.gameObject.name.Equals("BtnShareToPublicGallery"))
        {
            imageOverview = new Texture2D(camOV.targetTexture.width, camOV.targetTexture.height, TextureFormat.RGB24, false);
            imageOverview.ReadPixels(new Rect(0, 0, camOV.targetTexture.width, camOV.targetTexture.height), 0, 0);
            imageOverview.Apply();


            Texture2D resizedImage = ResizeTexture(imageOverview, ImageFilterMode.Biliner, 0.44f, 0.44f);


            bytesGalleryThumb = resizedImage.EncodeToPNG();
            string filenameThumb = fileName(Convert.ToInt32(resizedImage.width), Convert.ToInt32(resizedImage.height));

            yield return new WaitForSeconds(0.2f);
        }

        // saveAsJPG picks the format of the full image; the thumbnail is always PNG.
        if(saveAsJPG)
            bytes = imageOverview.EncodeToJPG();
        else
            bytes = imageOverview.EncodeToPNG();

        dialogsManager.SendMessage("hideDialogs");

        // The public gallery flow shows its own preview inside FBShareDialog instead of the
        // on-screen screenshot.
        if (!this.gameObject.name.Equals("BtnShareToPublicGallery")) {
            showScreenshot ();
        }
        yield return new WaitForSeconds(0.5f);

        RenderTexture.active = currentRT;

        string filename = fileName(Convert.ToInt32(imageOverview.width), Convert.ToInt32(imageOverview.height));

        // The action is again chosen by this object's name. BtnSaveJPG and BtnShare act here only
        // on handheld devices; on other devices they fall through to the final else branch.
        if(this.gameObject.name.Equals("BtnSaveJPG")&& SystemInfo.deviceType == DeviceType.Handheld)
        {
            string albumName = "cupcakeimage";
            string imagePath = GameManager.SaveImageToGallery(imageOverview, filename, albumName);
            currentActivity.Call("finalSceneSendAnalytics","BtnSaveJPG");
        }
        else if(this.gameObject.name.Equals("BtnShare")&& SystemInfo.deviceType == DeviceType.Handheld)
        {
            path = Application.persistentDataPath + destinationPath + filename;
            if(!System.IO.Directory.Exists(path))
                System.IO.Directory.CreateDirectory(Application.persistentDataPath + destinationPath);
            // WriteAllBytes replaces any existing file of that name, and the seconds-resolution
            // timestamp in the name keeps captures from different seconds apart.
            System.IO.File.WriteAllBytes(path, bytes);

            currentActivity.Call("finalSceneSendAnalytics","BtnShare");
            GameManager.ShareImage(path, "Share photo", "Share photo", "Share photo");
        }
        else if(this.gameObject.name.Equals("BtnShareToPublicGallery"))
        {
            // The base file name comes from the activity's getCurrentTimeMillis, and the thumbnail
            // shares it with a _thumb suffix.
            string filenamePublic = currentActivity.Call<string>("getCurrentTimeMillis");
            string publicGalleryPath = currentActivity.Call<string>("getExternalPublicGalleryPath");
            path = publicGalleryPath + "/" + filenamePublic + ".png";
            galleryThumbsPath = publicGalleryPath + "/" + filenamePublic + "_thumb.png";
            Debug.Log("file names: " + path + " " + galleryThumbsPath);
            if(!System.IO.Directory.Exists(publicGalleryPath))
                System.IO.Directory.CreateDirectory(publicGalleryPath);
            System.IO.File.WriteAllBytes(path, bytes);
            System.IO.File.WriteAllBytes(galleryThumbsPath, bytesGalleryThumb);
            FBShareDialog.SetActive(true);
            GameObject imageContainer = FBShareDialog.transform.Find ("ShareImage").gameObject;
            Texture2D imageTexture = new Texture2D (2, 2);
            imageTexture.LoadImage(bytes);
            // The preview widget is added at the highest depth so NGUI draws it above the dialog's
            // other widgets, and it is then sized to the ShareImage sprite.
            UITexture tmp = NGUITools.AddWidget<UITexture>(imageContainer, int.MaxValue);
            tmp.material = new Material(Shader.Find("Unlit/Transparent Colored"));
            tmp.mainTexture = imageTexture;
            tmp.MakePixelPerfect();
            tmp.width = imageContainer.GetComponent<UISprite>().width;
            tmp.height = imageContainer.GetComponent<UISprite>().height;

            // FBShareButton gets paths under a fixed relative folder rather than the absolute
            // publicGalleryPath used for writing.
            FBShareDialog.GetComponentInChildren<FBShareButton>().filePath = "/Cupcake/.public_temp/" + filenamePublic + ".png";
            FBShareDialog.GetComponentInChildren<FBShareButton>().thumbPath = "/Cupcake/.public_temp/" + filenamePublic + "_thumb.png";
            currentActivity.Call("finalSceneSendAnalytics","BtnShareToPublicGallery");

        }
        else
        {
            // Thumbnails go to a Thumbs folder beside the images. The thumbnail bytes written here
            // are whatever bytesGalleryThumb holds, and this run sets them only for
            // BtnSaveToGallery.
            path = Application.persistentDataPath + destinationPath + "/" + filename;
            galleryThumbsPath = Application.persistentDataPath + destinationPath  + "Thumbs/" + filename;

            if(!Directory.Exists(path))
                Directory.CreateDirectory(Application.persistentDataPath + destinationPath);

            if(!Directory.Exists(Application.persistentDataPath + destinationPath + "Thumbs/"))
                Directory.CreateDirectory(Application.persistentDataPath + destinationPath + "Thumbs/");

            File.WriteAllBytes(path, bytes);
            File.WriteAllBytes(galleryThumbsPath, bytesGalleryThumb);
            currentActivity.Call("finalSceneSendAnalytics","BtnSaveToGallery");                
        }

    }

    /// <summary>
    /// Shows the captured bytes in the TexScreenshot object with a fade. LoadImage resizes the 2x2
    /// placeholder to the image's size, and each call adds another UITexture widget sized to the
    /// object's UISprite. The TweenAlpha is reset so the fade replays from its start.
    /// </summary>
    public void showScreenshot()
    {
        // On non-Android platforms this call only stores the text.
        showToastOnUiThread("Saving...");
        Transform tmp = texScreenshotObject.transform.GetChild(0);
        tmp.gameObject.SetActive(true);
        bannerItemView.SetActive(true);

        Texture2D img = new Texture2D(2, 2);
        img.LoadImage(bytes);
        UITexture imgTexture = NGUITools.AddWidget<UITexture>(texScreenshotObject);
        imgTexture.material = new Material(Shader.Find("Unlit/Transparent Colored"));
        imgTexture.material.mainTexture = img;
        imgTexture.MakePixelPerfect();
        imgTexture.width = texScreenshotObject.GetComponent<UISprite>().width;
        imgTexture.height = texScreenshotObject.GetComponent<UISprite>().height;
        texScreenshotObject.GetComponent<TweenAlpha>().ResetToBeginning();
        texScreenshotObject.GetComponent<TweenAlpha>().PlayForward();

    }

    public void OnInterstitialEnded(string param)
    {

    }

    /// <summary>
    /// Scales a texture by pScaleX and pScaleY into a new RGBA32 texture using the chosen filter.
    /// Each destination pixel i is split into column i % width and row i / width, then mapped to
    /// the source coordinate (x / newWidth) * sourceWidth. For example, at scale 0.5 from 1280
    /// wide, column 3 maps to source x 6. The flat source index is y * sourceWidth + x, matching
    /// the row-by-row order of GetPixels.
    /// </summary>
    public static Texture2D ResizeTexture(Texture2D pSource, ImageFilterMode pFilterMode, float pScaleX, float pScaleY)
    {

        //*** Variables
        int i;

        //*** Get All the source pixels
        Color[] aSourceColor = pSource.GetPixels(0);
        Vector2 vSourceSize = new Vector2(pSource.width, pSource.height);

        //*** Calculate New Size
        float xWidth = Mathf.RoundToInt((float)pSource.width * pScaleX);
        float xHeight = Mathf.RoundToInt((float)pSource.height * pScaleY);

        //*** Make New
        Texture2D oNewTex = new Texture2D((int)xWidth, (int)xHeight, TextureFormat.RGBA32, false);

        //*** Make destination array
        int xLength = (int)xWidth * (int)xHeight;
        Color[] aColor = new Color[xLength];

        Vector2 vPixelSize = new Vector2(vSourceSize.x / xWidth, vSourceSize.y / xHeight);

        //*** Loop through destination pixels and process
        Vector2 vCenter = new Vector2();
        for (i = 0; i < xLength; i++)
        {

            //*** Figure out x&y
            float xX = (float)i % xWidth;
            float xY = Mathf.Floor((float)i / xWidth);

            //*** Calculate Center
            vCenter.x = (xX / xWidth) * vSourceSize.x;
            vCenter.y = (xY / xHeight) * vSourceSize.y;

            //*** Do Based on mode
            //*** Nearest neighbour (testing)
            if (pFilterMode == ImageFilterMode.Nearest)
            {

                //*** Nearest neighbour (testing)
                vCenter.x = Mathf.Round(vCenter.x);
                vCenter.y = Mathf.Round(vCenter.y);

                //*** Calculate source index
                int xSourceIndex = (int)((vCenter.y * vSourceSize.x) + vCenter.x);

                //*** Copy Pixel
                aColor[i] = aSourceColor[xSourceIndex];
            }

            //*** Bilinear
            else if (pFilterMode == ImageFilterMode.Biliner)
            {

                //*** Get Ratios
                float xRatioX = vCenter.x - Mathf.Floor(vCenter.x);
                // The fractional parts are the blend weights: the floor and ceil neighbours are
                // mixed along x, then the two results along y. At scale 0.5 every mapped
                // coordinate is whole, so the weights are 0 and each output pixel is the source
                // pixel at (2x, 2y).
                float xRatioY = vCenter.y - Mathf.Floor(vCenter.y);

                //*** Get Pixel index's
                int xIndexTL = (int)((Mathf.Floor(vCenter.y) * vSourceSize.x) + Mathf.Floor(vCenter.x));
                int xIndexTR = (int)((Mathf.Floor(vCenter.y) * vSourceSize.x) + Mathf.Ceil(vCenter.x));
                int xIndexBL = (int)((Mathf.Ceil(vCenter.y) * vSourceSize.x) + Mathf.Floor(vCenter.x));
                int xIndexBR = (int)((Mathf.Ceil(vCenter.y) * vSourceSize.x) + Mathf.Ceil(vCenter.x));

                //*** Calculate Color
                aColor[i] = Color.Lerp(
                    Color.Lerp(aSourceColor[xIndexTL], aSourceColor[xIndexTR], xRatioX),
                    Color.Lerp(aSourceColor[xIndexBL], aSourceColor[xIndexBR], xRatioX),
                    xRatioY
                );
            }

            //*** Average
            else if (pFilterMode == ImageFilterMode.Average)
            {

                //*** Calculate grid around point
                int xXFrom = (int)Mathf.Max(Mathf.Floor(vCenter.x - (vPixelSize.x * 0.5f)), 0);
                // The box spans half a source step on each side of the mapped point, clamped to
                // the texture, with an exclusive upper end. At scale 0.5 the step is 2, so x 6
                // averages columns 5 and 6; at x 0 the clamp leaves only column 0. The summed
                // colors are divided by the number of pixels visited.
                int xXTo = (int)Mathf.Min(Mathf.Ceil(vCenter.x + (vPixelSize.x * 0.5f)), vSourceSize.x);
                int xYFrom = (int)Mathf.Max(Mathf.Floor(vCenter.y - (vPixelSize.y * 0.5f)), 0);
                int xYTo = (int)Mathf.Min(Mathf.Ceil(vCenter.y + (vPixelSize.y * 0.5f)), vSourceSize.y);

                //*** Loop and accumulate
                Vector4 oColorTotal = new Vector4();
                Color oColorTemp = new Color();
                float xGridCount = 0;
                for (int iy = xYFrom; iy < xYTo; iy++)
                {
                    for (int ix = xXFrom; ix < xXTo; ix++)
                    {

                        //*** Get Color
                        oColorTemp += aSourceColor[(int)(((float)iy * vSourceSize.x) + ix)];

                        //*** Sum
                        xGridCount++;
                    }
                }

                //*** Average Color
                aColor[i] = oColorTemp / (float)xGridCount;
            }
        }

        //*** Set Pixels
        oNewTex.SetPixels(aColor);
        // Apply uploads the pixels set above to the GPU copy of the texture.
        oNewTex.Apply();

        //*** Return
        return oNewTex;
    }

    public void showToastOnUiThread(string toastString)
    {
        this.toastString = toastString;

        if (Application.platform != RuntimePlatform.Android) return;

        // Android toasts must be created on the UI thread, so showToast is posted there through
        // runOnUiThread.
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(showToast));
    }

    private void showToast()
    {
        Debug.Log(this +  ": Running on UI thread");
        AndroidJavaClass Toast = new AndroidJavaClass("android.widget.Toast");
        AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", toastString);
        // makeText uses the application context cached in Start and the LENGTH_SHORT constant read
        // from the Toast class.
        AndroidJavaObject toast = Toast.CallStatic<AndroidJavaObject>("makeText", context, javaString, Toast.GetStatic<int>("LENGTH_SHORT"));
        toast.Call("show");
    }

}
