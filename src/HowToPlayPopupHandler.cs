/*
 * Pages through a fixed array of how-to-play page objects with a tk2dUIScrollPage pager, showing
 * the left and right arrows only where a neighbouring page exists. Opening the popup resets to
 * page 0 and lowers the blocker. An arrow click starts a page move and raises the blocker, and
 * OnCompleteSwipe lowers it again. The pager reports each change through OnChangedPage, which
 * records the index and refreshes the arrows.
 */
using UnityEngine;
using PriveLio.Diagnostics;

public class HowToPlayPopupHandler : MonoBehaviour, IPopupWnd,IScrollLevel,IScrollPage
{
    [SerializeField]
    private Camera cam;
    [SerializeField]
    private GameObject curtain;
    [SerializeField]
    private tk2dUIScrollPage pager;
    [SerializeField]
    private GameObject rightBtn;
    [SerializeField]
    private GameObject leftBtn;
    [SerializeField]
    private GameObject blocker;
    [SerializeField]
    private GameObject[] pages;

    private int currentPageIndex;

    private void Awake()
    {
        // The pages the prefab's pager holds.
        pager.customPages = pages;
        // PageCount must equal the array length, since SetPageButton hides the right arrow at
        // PageCount - 1. With 4 pages, it disappears at index 3.
        pager.PageCount = pages.Length;
    }

    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
        BMSoundHelper.Play("popup_in");

        blocker.SetActive(false);

        // Every opening jumps back to the first page, and the arrows are set to match.
        pager.ChangePage(0,false,0.5f);
        SetPageButton(0);
    }

    public void OnLeavePopup()
    {
        BMSoundHelper.Play("popup_out");
    }

    private void OnEscape()
    {
		Scene.ClosePopup("HowToPlayPopup");
    }

    public void OnChangedPage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex)
    {
        BMSoundHelper.Play("slide");
        currentPageIndex = pageIndex;
        SetPageButton(pageIndex);
    }

    public void OnUpdatePage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex)
    {
    }

    public void OnUpdateLevel(tk2dUIScrollPage scrollPage, GameObject level, int pageIndex, int levelIndex, out bool enable)
    {
        enable = true;
    }

    void SetPageButton(int pageIndex)
    {
        rightBtn.SetActive(pageIndex != pager.PageCount - 1);
        leftBtn.SetActive(pageIndex != 0);
    }

    private void OnCompleteSwipe()
    {
        blocker.SetActive(false);
    }

    private void OnClickClose()
    {
        BMSoundHelper.Play("button_common");
		Scene.ClosePopup("HowToPlayPopup");
    }

    private void OnClickRight()
    {
        pager.GoToNextPage();

        // 이동 마친 이후에 설명이 바뀌도록 blocker를 사용합니다.
        blocker.SetActive(true);
    }

    private void OnClickLeft()
    {
        pager.GoToPrevPage();

        /// 이동 마친 이후에 설명이 바뀌도록 blocker를 사용합니다.
        blocker.SetActive(true);
    }
}
