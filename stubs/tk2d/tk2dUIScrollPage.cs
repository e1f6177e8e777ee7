// Stand-in for 2D Toolkit's scroll page (tk2dUIScrollPage) and the listener interfaces it tells of page changes (outside code).
using System.Collections;
using UnityEngine;

/// <summary>
/// Told by the scroll page when another page is shown.
/// </summary>
public interface IScrollPage
{
    void OnChangedPage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex);
}

/// <summary>
/// The scroll page's listener for the items of a page; this stand-in has no item grid and asks it nothing.
/// </summary>
public interface IScrollLevel
{
}

/// <summary>
/// Pages side by side, one in view: only the page in view is active, and the IScrollPage above the
/// pager hears of each change (a move is done at once; an animated one sends OnCompleteSwipe upwards
/// when its slide would end).
/// </summary>
public class tk2dUIScrollPage : MonoBehaviour
{
    public GameObject[] customPages = new GameObject[0];
    public float PageGap { get; set; } = 12f;
    public int PageCount { get; set; }
    public int PageIndex { get; private set; }

    public void ChangePage(int index, bool animate, float duration)
    {
        PageIndex = index;
        for (int i = 0; i < customPages.Length; i++)
            customPages[i].SetActive(i == index);
        var listener = gameObject.GetComponentInParent<IScrollPage>(true);
        listener?.OnChangedPage(this, index < customPages.Length ? customPages[index] : null, index);
        if (animate) StartCoroutine(CompleteSwipe(duration));
    }

    IEnumerator CompleteSwipe(float duration)
    {
        yield return new WaitForSeconds(duration);
        SendMessageUpwards("OnCompleteSwipe", SendMessageOptions.DontRequireReceiver);
    }

    public void GoToNextPage()
    {
        if (PageIndex + 1 < PageCount) ChangePage(PageIndex + 1, true, 0.5f);
    }

    public void GoToPrevPage()
    {
        if (PageIndex > 0) ChangePage(PageIndex - 1, true, 0.5f);
    }
}
