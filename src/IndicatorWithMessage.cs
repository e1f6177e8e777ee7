/*
 * Shows a dimmed full-screen panel with a centred message alongside the native activity indicator.
 * Initialize builds one instance on its own overlay canvas the first time Show or Hide runs. Awake
 * then builds the panel and text and sets the indicator style. Show activates the object, sets the
 * text and starts the indicator; Hide stops the indicator and deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;
public class IndicatorWithMessage : MonoBehaviour {    
    private static IndicatorWithMessage instance;
    public string Text
    {
        get
        {
            return Message.text;
        }        
        set
        {
            PriveLio.Diagnostics.Debugger.Assert(Message != null, "IndicatorWithMessage.Text : Message is null.");
            Message.text = value;
        }
    }

    private Text Message;
    private void Awake()
    {
        if(Message== null)
        {
            GameObject panelObject = new GameObject("Panel", typeof(RectTransform));
            RectTransform panelTransform = panelObject.transform as RectTransform;
            panelTransform.SetParent(this.gameObject.GetComponent<RectTransform>(),false);
            panelTransform.pivot = Vector2.one * 0.5f;
            // Anchors 0 to 1 with zero offsets stretch the panel over the whole canvas. The black
            // at 0.8 alpha dims everything beneath it.
            panelTransform.anchorMin = Vector2.zero;
            panelTransform.anchorMax = Vector2.one;
            panelTransform.offsetMin = Vector2.zero;
            panelTransform.offsetMax = Vector2.zero;
            panelObject.AddComponent<CanvasRenderer>();
            panelObject.AddComponent<Image>().color = new Color(0f, 0f, 0f, 0.8f);
            
            GameObject textObject = new GameObject("Text", typeof(RectTransform));
            RectTransform textTransform = textObject.transform as RectTransform;
            textTransform.SetParent(panelTransform,false);
            textTransform.pivot = Vector2.one * 0.5f;
            // The text is anchored across the full width at the vertical middle. Best fit shrinks
            // long messages, with 30 as the largest size.
            textTransform.anchorMin = new Vector2(0, 0.5f);
            textTransform.anchorMax = new Vector2(1, 0.5f);
            textObject.AddComponent<CanvasRenderer>();
            this.Message = textObject.AddComponent<Text>();
            this.Message.font = Resources.Load("SystemFont") as Font;
            this.Message.alignment = TextAnchor.MiddleCenter;
            this.Message.resizeTextForBestFit = true;
            this.Message.resizeTextMaxSize = 30;
            this.Message.color = Color.white;
            // The style is set here, ahead of any StartActivityIndicator call in Show.
            Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
        }
    }

    public static void Show(string message)
    {
        if(instance == null)
        {   
            Initialize();
        }
        instance.gameObject.SetActive(true);
        instance.Text = message;
        Handheld.StartActivityIndicator();
    }

    public static void Hide()
    {
        if(instance == null)
        {
            Initialize();
        }
        Handheld.StopActivityIndicator();
        instance.gameObject.SetActive(false);
    }

    private static void Initialize()
    {
        if(instance == null)
        {
            GameObject indicatorObject = new GameObject("__IndicatorWithMessage__");
            RectTransform rect = indicatorObject.AddComponent<RectTransform>();
            Canvas canvas = indicatorObject.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            // AddComponent on an active object runs Awake at once, so Message exists before Show
            // assigns Text.
            instance = indicatorObject.AddComponent<IndicatorWithMessage>();
        }        
    }
}
