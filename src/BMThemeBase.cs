/*
 * Base for scene objects that restyle themselves per theme: subclasses supply ThemeItems, one
 * entry per theme name, and may override Color. Enabling registers the object with BMTheme and
 * destroying unregisters it. Change looks up the entry, sets the active state, applies the colour
 * and, when useOffset is set, moves the object relative to the position captured in Awake.
 */
using UnityEngine;

//////////////////////////////////////////////////
// class BMThemeBase
public abstract class BMThemeBase : MonoBehaviour
{
    public bool useOffset = false;
    protected Vector3 orgPos;

    /// <summary>
    /// Set even when no entry matches, so ResetTheme can reapply the last requested name.
    /// </summary>
    public string ThemeName { get; private set; }
    public abstract ThemeItem[] ThemeItems { get; set; }

    public virtual Color Color
    {
        get { return default(Color); }
        set { }
    }

    protected virtual void Awake()
    {
        orgPos = this.transform.localPosition;
    }

    void OnEnable()
    {
        BMTheme.Instance.Register(this);
    }

    void OnDestroy()
    {
        BMTheme.Instance.Unregister(this);
    }

    /// <summary>
    /// Returns false when no entry matches or the entry disables the object; a disabled object
    /// stays registered, so a later theme can enable it again.
    /// </summary>
    public virtual bool Change(string themeName)
    {
        this.ThemeName = themeName;

        ThemeItem info = GetThemeItem(themeName);

        if (info == null)
        { // info 정보 없음
            return false;
        }

        gameObject.SetActive(info.enabled);

        if (!gameObject.activeSelf)
            return false;

        this.Color = info.color;
        if (useOffset)
        {
            // The offset is applied to the Awake position and never accumulates: orgPos (1,2,0)
            // with offset (0.5,-1) gives (1.5,1,0), and z is unchanged.
            Vector3 pos = orgPos;
            pos.x += info.offset.x;
            pos.y += info.offset.y;
            this.transform.localPosition = pos;
        }
        return true;
    }

    public virtual void ResetTheme()
    {
        if (this.ThemeName == null)
        {
            Debug.Log("ThemeName is null.");
            return;
        }

        this.Change(this.ThemeName);
    }

    protected ThemeItem GetThemeItem(string themeName)
    {
        if (ThemeItems == null)
            return null;

        foreach (ThemeItem item in ThemeItems)
        {
            if (item != null && item.themeName == themeName)
            {
                return item;
            }
        }

        return null;
    }
}
