using System.Collections.Generic;
using UnityEngine;
using PriveLio.Diagnostics;
using JsonFx.Json;


namespace PriveLio.Promotion{
public class Configuration
{
    private const int ADMANAGER_VERSION = 3;

    public List<Order> order = new List<Order>();

    [JsonIgnore] public List<InterstitialZone> zoneList;

    private static string ResourceJson
    {
        get{
            string resName = "adconfig";
#if UNITY_ANDROID
            resName += ".android";
#endif

            TextAsset txt = Resources.Load(resName) as TextAsset;
            if( txt == null ){
                Debugger.LogError("adconfig not found : " + resName );
                return null;
            }else{
                return txt.text;                
            }
        }
    }

    private bool GetVersionChanged()
    {
        string lastVersion = PlayerPrefs.GetString("CurrentVersion","1.0.0");
        string currentVersion = NativeInterface.GetBundleVersion();
        if( lastVersion != currentVersion )
            return true;
        return false;
    }

    private void UpdateZoneList()
    {
        if( !PlayerPrefs.HasKey("InterstitialZone") || GetVersionChanged() )
        {
            UpdateZoneListByResource();
        }else
        {
            UpdateZoneListByPrefs();
        }
    }

    private void UpdateZoneListByPrefs()
    {
        try
        {
            InterstitialZone[] zoneArr = JsonReader.Deserialize<InterstitialZone[]>(PlayerPrefs.GetString("InterstitialZone"));
            if( zoneArr == null || zoneArr.Length == 0 ){
                Debugger.Assert(false, "Configuration.LoadZoneList zone is null or empty!!");
            }else{
                zoneList = new List<InterstitialZone>(zoneArr);
            }

        }catch( JsonDeserializationException ex ){

            Debugger.LogError("Promotion.UpdateZoneListByPrefs JsonDeserializationException : " + ex.Message  );
        }
    }

    private void UpdateZoneListByResource()
    {
        TextAsset zonelistText = Resources.Load("InterstitialZone") as TextAsset;
        if(zonelistText == null || string.IsNullOrEmpty(zonelistText.text))
        {
            Debugger.Assert(false, "Configuration.LoadZoneList zonelist is null or empty!!");
            return;
        }

        try{
            InterstitialZone[] zoneArr = JsonReader.Deserialize<InterstitialZone[]>(zonelistText.text);
            if( zoneArr == null || zoneArr.Length == 0 ){
                Debugger.Assert(false, "Configuration.LoadZoneList zone is null or empty!!");
            }else{
                PlayerPrefs.SetString("InterstitialZone", zonelistText.text);
                zoneList = new List<InterstitialZone>(zoneArr);
            }
        }catch( JsonDeserializationException ex){
            int line,col;
            ex.GetLineAndColumn( zonelistText.text, out line, out col);
            Debugger.LogError("AdManager.LoadFromJson JsonDeserializationException : " 
                    + ex.Message + " on Line:" + line + "  Col:" + col  );        
        }
    }

    public static Configuration GetConfig()
    {
        Configuration config = LoadFromJson(ResourceJson);

        if( config == null )
            return null;

        config.UpdateZoneList();
        return config;
    }

    public static Configuration LoadFromJson(string json)
    {
        Configuration data = new Configuration();
        try
        {
            var dic = JsonReader.Deserialize<Dictionary<string,object>>(json);
            Dictionary<string, object>[] orderArr = dic["order"] as Dictionary<string,object>[];

            foreach( Dictionary<string,object> dat in orderArr )
            {
                Order order;
                order = new Order((string)dat["adNetwork"],(string)dat["adType"], 
                                                (string[])dat["placementID"],(string)dat["primaryKey"]);
                data.order.Add(order);
            }
            return data;

        }catch( JsonDeserializationException ex ){

                int line,col;
                ex.GetLineAndColumn( json, out line, out col);

                Debugger.LogError("AdManager.LoadFromJson JsonDeserializationException : " 
                                                        + ex.Message + " on Line:" + line + "  Col:" + col );

            return data;
        }
    }

    public bool IsMatchCondition( string zoneName, bool isEnter )
    {
        InterstitialZone.WHEN when = (isEnter) ? InterstitialZone.WHEN.IN : InterstitialZone.WHEN.OUT;
        foreach(InterstitialZone zone in zoneList)
        {
            if( zone.IsStatusMatch( zoneName, when ) )
                return true;
        }
        
        return false;
    }

    public InterstitialZone GetZoneByCondition( string zone, bool isEnter )
    {
        InterstitialZone.WHEN when = (isEnter) ? InterstitialZone.WHEN.IN : InterstitialZone.WHEN.OUT;
        foreach(InterstitialZone data in zoneList)
        {
            if( data.IsStatusMatch(zone, when ) )
                return data;
        }

        return null;        
    }

    public List<Order> GetOrdersByFilter( AdManager.AdType typeFilter, string networkFilter = null )
    {
        List<Order> list = new List<Order>();
        foreach( Order od in order )
        {
            if( od.adType == typeFilter )
            {
                if( networkFilter == null || od.adNetwork == networkFilter )
                {
                    list.Add(od);
                }
            }
        }

        if( list.Count == 0 )
            return null;

        return list;
    }

    public string Validate()
    {
        if( zoneList == null )
            return "Error: zoneList is null";

        if( order == null )
            return "Error: order is null";
        
        bool bBanner = true;
        bool bIntersitial = true;
        bool bVideo = true;
        string primaryNetwork = string.Empty;

        primaryNetwork = "admob";

        foreach( Order od in order )
        {
            if( od.adType == AdManager.AdType.BANNER && od.adNetwork != primaryNetwork )
                bBanner = false;
            if( od.adType == AdManager.AdType.INTERSTITIAL && od.adNetwork != primaryNetwork )
                bIntersitial = false;
            if( od.adType == AdManager.AdType.VIDEO && od.adNetwork != primaryNetwork )
                bVideo = false;
        }

        if( bBanner == false || bIntersitial == false || bVideo == false )
            return "Error: " + primaryNetwork + " is not exist!";

        return "success";
    }
}
}
