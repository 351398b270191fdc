/*
 * Connects Unity to an Android ads controller object through JNI. On Start it fetches the current
 * activity and its application context, creates the controller, and initializes the rewarded
 * video, interstitial and banner units. After that it forwards show and hide requests to the
 * controller. The public On and Handle methods relay load, reward, failure and close events to
 * optional Action callbacks, in both plain and zone-tagged forms. ShowRewarded stores the zone
 * that every zone callback later reports, and isVideoRewarded carries a reward from
 * OnVideoRewarded through to OnVideoClosed.
 */
using UnityEngine;
using System;


namespace ZALDATO
{
    public class GalriTraUtils : MonoBehaviour
    {

        /// <summary>
        /// Holds the last type passed to CallShowVideoReward; ShowRewarded does not update it.
        /// </summary>
        public int _videoType = 0;


        private AndroidJavaObject currentActivity; 
        private AndroidJavaClass UnityPlayer; 
        private AndroidJavaObject context; 
        private AndroidJavaObject adsController; 
        public static GalriTraUtils THIS;
        public Action acVideoRewarded;
        public Action acVideoLoaded;
        public Action acVideoLoadFailed;
        public Action acVideoClosed;
        public Action acIntersLoaded;
        public Action acIntersFailedToLoad;
        public Action acIntersClosed;
        public bool isVideoLoaded;
        public string toastMess = "";
        public string toastString;
        public AdManager.Zone _zaldatoZone;
        public Action<AdManager.Zone> acZoneVideoRewarded;
        public Action<AdManager.Zone> acZoneVideoLoaded;
        public Action<AdManager.Zone> acZoneVideoLoadFailed;
        public Action<AdManager.Zone> acZoneVideoClosed;
        public Action<AdManager.Zone> acZoneVideoFinish;
        public bool isVideoRewarded;

        /// <summary>
        /// Only the first instance becomes THIS and survives scene loads; later copies destroy
        /// their GameObject, so one bridge owns the controller.
        /// </summary>
        private void Awake()
        {
            // Turns off Unity's logger, so the Debug calls in this class print nothing; Update
            // turns it off again every frame.
            UnityEngine.Debug.unityLogger.logEnabled = false;
            if (THIS == null)
            {
                THIS = this;
                DontDestroyOnLoad(this);
            }
            else if(THIS != this)
                Destroy(gameObject);
        }

        void Start()
        {
            InitGalriTraPlugin();
            Debug.LogError("ZALDATO-GALRITRA-1");
        }

        /// <summary>
        /// The activity must be fetched before the controller calls, because each call passes
        /// currentActivity to the controller. Until this has run, adsController is null and every
        /// show or hide call throws.
        /// </summary>
        public void InitGalriTraPlugin()
        {
            UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
            currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"); 
            context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
            adsController = new AndroidJavaObject("com.example.trand.myapplication.MyAdsController");
            CallInitVideoReward();    
            CallInitInterstitial();        
            // Passes false as the isTop argument of the controller's initBanner.
            CallInitBanner(false);

        }


        void CallInitVideoReward()
        {
            adsController.Call("initVideoReward","YOUR_REWARDED_AD_UNIT_ID",currentActivity);
        }


        void CallInitInterstitial()
        {
            adsController.Call("initAds","YOUR_INTERSTITIAL_AD_UNIT_ID",currentActivity);
        }
        void CallInitBanner(bool isTop)
        {
            adsController.Call("initBanner","ca-app-pub-3940256099942544/6300978111",currentActivity,isTop);
        }

        public void ShowBanner()
        {
            adsController.Call("showBanner",currentActivity);

        }

        public void HideBanner()
        {
            adsController.Call("hideBanner",currentActivity);
        }

        public void ShowAdsInterstitial()
        {
            adsController.Call("showInterstitial",currentActivity);
        }

        /// <summary>
        /// The type is stored and passed to the controller's showVideoReward unchanged.
        /// </summary>
        public void CallShowVideoReward(int type_)
        {
            Debug.LogError("ZALDATO-CallShowVideoReward-: " + type_);
            _videoType = type_;
            adsController.Call("showVideoReward",currentActivity,type_);
        }

        public void OnVideoClosed()
        {
            // The finish callback fires before the close callbacks, and only when a reward arrived
            // after the last load or failed load. Closing does not clear the flag.
            if(isVideoRewarded && acZoneVideoFinish != null)
                    acZoneVideoFinish(_zaldatoZone);
            if(acZoneVideoClosed != null)
                acZoneVideoClosed(_zaldatoZone);
            if(acVideoClosed != null)
                acVideoClosed();
        }

        public void OnVideoLoaded()
        {
            // A new load clears any reward left over from the previous video, so a later close
            // cannot report finish without a new reward.
            isVideoRewarded = false;
            isVideoLoaded = true;
            if(acZoneVideoLoaded != null)
                acZoneVideoLoaded(_zaldatoZone);
            if(acVideoLoaded != null)
                acVideoLoaded();
        }

        public void OnFailedToLoad()
        {
            isVideoRewarded = false;
            isVideoLoaded = false;
            if(acZoneVideoLoadFailed != null)
                acZoneVideoLoadFailed(_zaldatoZone);
            if(acVideoLoadFailed != null)
                acVideoLoadFailed();
        }

        public void OnVideoRewarded()
        {
            // Setting this before the callbacks lets OnVideoClosed fire acZoneVideoFinish later.
            isVideoRewarded = true;
            if(acZoneVideoRewarded != null)
                acZoneVideoRewarded(_zaldatoZone);
            if(acVideoRewarded != null)
                acVideoRewarded();
        }

        public void HandleInterstitialLoaded()
        {
            if(acIntersLoaded != null)
                    acIntersLoaded();
        }

        public void HandleIntersFailedToLoad()
        {
            if(acIntersFailedToLoad != null)
                    acIntersFailedToLoad();
        }

        public void HandleIntersClosed()
        {
            if(acIntersClosed != null)
                    acIntersClosed();
        }


        
        /// <summary>
        /// AndroidJavaRunnable takes no arguments, so the text goes in a field that showToast reads
        /// on the UI thread. A second call made before the first runnable runs replaces the text.
        /// </summary>
        public void showToastOnUiThread(string toastString){
            this.toastString = toastString;
            currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(showToast));

        }

         
        void showToast(){
            Debug.Log(this + ": Running on UI thread");
            AndroidJavaClass Toast = new AndroidJavaClass("android.widget.Toast"); 
            AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", toastString);
            // Toast.makeText uses the application context fetched at init and the LENGTH_SHORT
            // constant read from the Java class.
            AndroidJavaObject toast = Toast.CallStatic<AndroidJavaObject>("makeText", context, javaString, Toast.GetStatic<int>("LENGTH_SHORT"));
            toast.Call("show");
        }


        /// <summary>
        /// The zone is stored before showing so later callbacks report it. The type sent to the
        /// controller is always 0.
        /// </summary>
        public void ShowRewarded(AdManager.Zone _zone)
        {
            _zaldatoZone = _zone;
            adsController.Call("showVideoReward",currentActivity,0);
        }

        private void Update()
        {
            UnityEngine.Debug.unityLogger.logEnabled = false;
        }

    }
}
