/*
 * Pages a UIScrollView by whole screens. Init reads the panel, counts items and pages, and places
 * the arrows. Arrows, drags and ShowItem set currentPage, and move scrolls to currentPage times
 * the page width and remembers that spot so DragFinish can compare the next drag against it.
 * Arrows hide at the first and last page, and one that reappears briefly swaps its sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PageController : MonoBehaviour
{
    [SerializeField]
    private int showCount;
    [SerializeField]
    private int totalCount;
    [SerializeField]
    private float scrollViewSize;
    private const float MIN_DRAG_DISTANCE = 10f;
    private  UIScrollView scrollView;
    private UIPanel panel;
    private int currentPage;
    private float baseScrollViewPos;
    private float itemSpace;
    private int maxPage;
    public GameObject leftArrow;
    public GameObject rightArrow;
    private float previousPos;
	// Use this for initialization
	void Start ()
    {
	
	}

    /// <summary>
    /// An index past the end jumps to the last page.
    /// </summary>
    public void ShowItem (int itemIndex ) {
        if (itemIndex >= totalCount)
        {
            currentPage = getMaxPage() - 1;
        }
        else
        {
            currentPage = getPageByIndex(itemIndex);
        }
        move();
	}

    public void Init()
    {
        scrollView = GetComponent<UIScrollView>();
        panel = GetComponent<UIPanel>();
        scrollView.pageController = this;
        if (scrollView == null || panel == null)
        {
            Debug.LogError("page controller error");
            return;
        }
        // A zero inspector size falls back to the panel's visible width.
        if (scrollViewSize == 0)
        {
            scrollViewSize = panel.GetViewSize().x;
        }
        itemSpace = scrollViewSize/showCount;
        // The starting page comes from the clip offset: offset 640 with width 320 gives page 2.
        currentPage = (int) (panel.clipOffset.x/panel.GetViewSize().x);
        baseScrollViewPos = transform.localPosition.x;
        previousPos = baseScrollViewPos;
        // A zero total falls back to the number of child objects.
        if (totalCount == 0)
        {
            totalCount = transform.childCount;
        }
        maxPage = getMaxPage();
        checkArrowByOffset(0);
    }

    public void OnLeftClick()
    {
        currentPage = currentPage <= 0 ? 0 : currentPage - 1;
        move();
    }

    public void OnRightClick()
    {
        currentPage = currentPage >= (getMaxPage()-1) ? (getMaxPage()-1) : currentPage + 1;
        move();
    }

    public void DragFinish()
    {
        // Drags under 10 units leave the page unchanged.
        if (Mathf.Abs(panel.transform.localPosition.x - previousPos) < MIN_DRAG_DISTANCE)
        {
            return;
        }
        //OnLeftClick and OnRightClick already check will not go pass left and right
        if (panel.transform.localPosition.x > previousPos)
        {
            OnLeftClick();
        }
        else if (panel.transform.localPosition.x < previousPos)
        {
            OnRightClick();
        }
    }


    /// <summary>
    /// An index that is an exact multiple of showCount maps to the page before: with showCount 3,
    /// index 3 gives page 0 and index 4 gives page 1.
    /// </summary>
    private int getPageByIndex(int index)
    {
        int yetAdd = index % showCount == 0 ? 1 : 0;
        return (index / showCount) - yetAdd;
    }

    /// <summary>
    /// Ceiling of totalCount over showCount: 7 items at 3 per page gives 3 pages.
    /// </summary>
    private int getMaxPage()
    {
        int yetAdd = totalCount % showCount != 0 ? 1 : 0;
        return (totalCount/showCount) + yetAdd;
    }

    private void move()
    {
        // Pages step by scrollViewSize: page 2 with size 320 targets base minus 640.
        float offset = currentPage*scrollViewSize;
        checkArrowByOffset(offset);
        float targetPos = (-1 * offset) + baseScrollViewPos;
        previousPos = targetPos;
        FHUtils.MoveToPos(scrollView, new Vector3(targetPos, panel.transform.localPosition.y, panel.transform.localPosition.z));
    }

    private void checkDragArrow()
    {
        if (panel != null)
        {
            checkArrowByOffset(panel.clipOffset.x);
        }
    }

    private void checkArrowByOffset(float currentXOffset)
    {
        bool showLeftArrow = true;
        bool showRightArrow = true;
        if (currentPage <= 0)
        {
            showLeftArrow = false;
        }
        if (currentPage >= (getMaxPage() - 1))
        {
            showRightArrow = false;
        }
        // The swap runs only when a hidden arrow is about to be shown.
        if (!leftArrow.activeSelf && showLeftArrow)
            StartCoroutine(changeArrowSprite(leftArrow));
        if (!rightArrow.activeSelf && showRightArrow)
            StartCoroutine(changeArrowSprite(rightArrow, true));
        leftArrow.SetActive(showLeftArrow);
        rightArrow.SetActive(showRightArrow);
    }

    /// <summary>
    /// After half a second the arrow takes its alternate sprite, and after another half second it
    /// returns to its normal one.
    /// </summary>
    private IEnumerator changeArrowSprite(GameObject spriteObject, bool isRight = false)
    {
        yield return new WaitForSeconds(0.5f);
        UISprite sprite = spriteObject.GetComponent<UISprite>();
        if (isRight)
        {
            sprite.spriteName = "FB_ui_battle_move_70";
        }
        else
        {
            sprite.spriteName = "FB_ui_battle_move_left_70";
        }

        yield return new WaitForSeconds(0.5f);
        if (isRight)
        {
            sprite.spriteName = "FB_ui_battle_move";
        }
        else
        {
            sprite.spriteName = "FB_ui_battle_move_left";
        }
    }


}
