/*
 * Pages a horizontal GridLayoutGroup inside a ScrollRect one cell at a time. A button click calls
 * FixOffset, which disables the ScrollRect and tweens the grid's anchored x over 0.2 s to a target
 * from GetNextPos; the tween's kill and complete callbacks snap to that target and turn the
 * ScrollRect back on. Update recounts active children, refreshes Amount, GridWidth and ViewAmount
 * when the count changes, and shows or hides the buttons from the cell index that GetCurrentNumber
 * derives from x. If Start finds a missing reference, Init becomes false and paging and Update do
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityDLL.GameLogic.BYComponent;
using UnityDLL.GameLogic.Common;

public class ScrollGrid : MonoBehaviour
{
    public Button LeftButton;
    public Button RightButton;

    public GridLayoutGroup grid;
    private RectTransform gridTrans;
    public RectTransform viewRect;
    public float offsetX;
    private float GridWidth;

    public ScrollRect ScrollView;

    private bool Init = true;
    private int Amount = 0;
    /// <summary>
    /// Whole cells that fit in the view; Amount - ViewAmount + 1 serves throughout as the highest
    /// page index, so 5 cells with 3 visible give 3.
    /// </summary>
    private int ViewAmount = 0;

    private void OnEnable()
    {
        // OnEnable runs before Start, so both buttons must already be assigned here; grid falls
        // back to this object's GridLayoutGroup, as in Start. Each time the object is enabled, the
        // grid snaps back to the first page.
        if (grid == null)
            grid = GetComponent<GridLayoutGroup>();
        gridTrans = grid.transform as RectTransform;
        LeftButton.gameObject.SetActive(false);
        RightButton.gameObject.SetActive(true);
        gridTrans.anchoredPosition = Vector2.zero;
    }

    void Start()
    {
        if (LeftButton)
        {
            // Assigning a fresh event drops listeners set in the Inspector, so they no longer run
            // on click.
            LeftButton.onClick = new Button.ButtonClickedEvent();
            LeftButton.onClick.AddListener(()=> 
            {
                // The ScrollRect is switched off so it does not move the grid during the tween;
                // the tween callbacks switch it back on.
                ScrollView.enabled = false;
                FixOffset(false);
            });
            AddScaleButton(LeftButton);
        }

        if (RightButton)
        {
            RightButton.onClick = new Button.ButtonClickedEvent();
            RightButton.onClick.AddListener(() => 
            {
                ScrollView.enabled = false;
                FixOffset(true);
            });
            AddScaleButton(RightButton);
        }

        if (grid == null)
        {
            grid = GetComponent<GridLayoutGroup>();
        }

        if (LeftButton == null || RightButton == null || grid == null || viewRect == null|| ScrollView == null)
        {
            Debug.LogError("ScrollGrid组件未能初始化!");
            Init = false;
            return;
        }
        else
        {
            LeftButton.gameObject.SetActive(false);
            RightButton.gameObject.SetActive(true);

            gridTrans = grid.transform as RectTransform;
            gridTrans.anchoredPosition = Vector2.zero;
            // Left-middle anchors and pivot make anchoredPosition.x zero on the first page and
            // more negative for later pages, which GetCurrentNumber and GetNextPos rely on.
            gridTrans.anchorMax = new Vector2(0, 0.5f);
            gridTrans.anchorMin = new Vector2(0, 0.5f);
            gridTrans.pivot = new Vector2(0, 0.5f);
            UpdateViewAmount();
        }
    }

    /// <summary>
    /// 动画过渡用到的 补充！
    /// </summary>
    public void FixOffset(bool forward)
    {
        if (!Init) return;
        // Killing the running tween fires its OnKill, which snaps to that tween's target, so the
        // next target is computed from a settled position.
        gridTrans.DOKill();
        float fixValue = GetNextPos(forward);
        // With DOTween's default auto-kill, OnKill also runs when the tween finishes, so the grid
        // ends exactly on fixValue.
        gridTrans.DOAnchorPosX(fixValue, 0.2f).OnKill(() => 
        {
            gridTrans.anchoredPosition = new Vector2(fixValue, gridTrans.anchoredPosition.y);
            ScrollView.enabled = true;
        }).OnComplete(OnComplete);
    }



    public void AddScaleButton(Button button)
    {
        var btn = button.gameObject;
        LuaCursorEventHandler eventHand = ByUtil.AttachCursorEventHandler(btn, 0, true);
        eventHand.SetEnterEvent(() => 
        {
            DOTweenUtil.DOScale(eventHand.transform, new Vector3(1.1f, 1.1f, 1), 0.13f);
        });
        eventHand.SetExitEvent(() => 
        {
            DOTweenUtil.DOScale(eventHand.transform, Vector3.one, 0.13f);
        });
    }

    public float GetNextPos(bool forward)
    {
        // Steps one index from the current one and clamps it to 0..Amount - ViewAmount + 1.
        int cuNum = GetCurrentNumber();

        if (forward)
        {
            cuNum += 1;
        }
        else
        {
            cuNum -= 1;
        }

        if (cuNum < 0)
        {
            cuNum = 0;
        }
        else if (cuNum > Amount - ViewAmount + 1)
        {
            cuNum = Amount - ViewAmount + 1;
        }

        // Each index adds a cell plus left padding and half a spacing for the first, half a
        // spacing at the highest index, otherwise full spacing; both branches sum alike. Cell 100,
        // padding 10, spacing 20, cuNum 2: -120, then -240.
        float d = 0f;
        if (forward)
        {
            for (int i = 0; i < cuNum; i++)
            {
                d -= grid.cellSize.x;
                if (i == 0)
                {
                    d -= grid.padding.left;
                    d -= grid.spacing.x * 0.5f;
                }
                else if (i == Amount - ViewAmount + 1)
                {
                    d -= grid.spacing.x * 0.5f;
                }
                else
                {
                    d -= grid.spacing.x;
                }
            }
        }
        else
        {
            for (int i = 0; i < cuNum; i++)
            {
                d -= grid.cellSize.x;
                if (i == 0)
                {
                    d -= grid.padding.left;
                    d -= grid.spacing.x * 0.5f;
                }
                else if (i == Amount - ViewAmount + 1)
                {
                    d -= grid.spacing.x * 0.5f;
                }
                else
                {
                    d -= grid.spacing.x;
                }
            }
        }

        return d;
    }

    public int GetCurrentNumber()
    {
        float x = Mathf.Abs(gridTrans.anchoredPosition.x);
        // Truncating division turns x into an index; the padding, spacing and offsetX terms lift a
        // position resting on a page target into that index. x -120, padding 10, spacing 20,
        // offsetX 0, cell 100: 150 / 100 gives 1.
        return (int)((x + grid.padding.left + grid.spacing.x + offsetX) / grid.cellSize.x);
    }

    public void UpdateViewAmount()
    {
        // Floors sizeDelta.x over the cell width, so a partly visible cell is not counted: 350 /
        // 100 gives 3.
        ViewAmount = (int)Mathf.Floor(viewRect.sizeDelta.x / grid.cellSize.x);
    }

    /// <summary>
    /// 移动！ 区别与 Toggle切换！
    /// </summary>
    public void Move(bool forward, int step = 1)
    {
        if (!Init) return;
        gridTrans.DOKill();
        if (forward)
        {
            // Steps from the present x rather than from the index as FixOffset does, choosing the
            // extra gap by the current index; from x 0 with padding 10 and spacing 20 it reaches
            // -120, matching GetNextPos.
            float nextX = gridTrans.anchoredPosition.x - grid.cellSize.x;
            if (GetCurrentNumber() == 0)
            {
                nextX -= grid.padding.left;
                nextX -= grid.spacing.x * 0.5f;
            }
            else if (GetCurrentNumber() == Amount - ViewAmount + 1)
            {
                nextX -= grid.spacing.x * 0.5f;
            }
            else
            {
                nextX -= grid.spacing.x;
            }
            gridTrans.DOAnchorPosX(nextX, 0.2f).OnKill(() =>
            {
                gridTrans.anchoredPosition = new Vector2(nextX, gridTrans.anchoredPosition.y);
                ScrollView.enabled = true;
            }).OnComplete(OnComplete);
        }
        else
        {
            // Mirrors the forward case: padding plus half a spacing at the highest index, half a
            // spacing at index 0, otherwise a full spacing.
            float nextX = gridTrans.anchoredPosition.x + grid.cellSize.x;
            if (GetCurrentNumber() == Amount - ViewAmount + 1)
            {
                nextX += grid.padding.left;
                nextX += grid.spacing.x * 0.5f;
            }
            else if (GetCurrentNumber() == 0)
            {
                nextX += grid.spacing.x * 0.5f;
            }
            else
            {
                nextX += grid.spacing.x;
            }
            gridTrans.DOAnchorPosX(nextX, 0.2f).OnKill(()=>
            {
                gridTrans.anchoredPosition = new Vector2(nextX, gridTrans.anchoredPosition.y);
                ScrollView.enabled = true;
            }).OnComplete(OnComplete);
        }

        Debug.Log("下一个POS:" + GetNextPos(forward));
    }

    public void OnComplete()
    {
        ScrollView.enabled = true;
    }

    public void UpdateGridWidth()
    {
        // Five cells of 100 with padding 10 and 10 and spacing 20 give 500 + 20 + 80 = 600.
        GridWidth = grid.cellSize.x * Amount + grid.padding.left + grid.padding.right + grid.spacing.x * (Amount - 1);
    }

    void Update()
    {
        if (!Init) return;

        if (gridTrans != null)
        {
            // Amount counts only active children. The sizes are refreshed whenever that count
            // changes.
            if (Amount != GetCount())
            {
                Amount = GetCount();
                UpdateGridWidth();
                UpdateViewAmount();
            }
        }

        // Left shows above index 0; Right shows while index + 1 is below the highest index, so
        // with highest index 3 it hides at index 2. The activeInHierarchy checks avoid repeated
        // SetActive calls.
        if (GetCurrentNumber() > 0 && !LeftButton.gameObject.activeInHierarchy)
        {
            LeftButton.gameObject.SetActive(true);
        }

        if (GetCurrentNumber() + 1 < Amount - ViewAmount + 1 && !RightButton.gameObject.activeInHierarchy)
        {
            RightButton.gameObject.SetActive(true);
        }

        if (GetCurrentNumber() + 1 >= Amount - ViewAmount + 1 && RightButton.gameObject.activeInHierarchy)
        {
            RightButton.gameObject.SetActive(false);
        }

        if (GetCurrentNumber() <= 0 && LeftButton.gameObject.activeInHierarchy)
        {
            LeftButton.gameObject.SetActive(false);
        }
    }

    public int GetCount()
    {
        int amount = 0;
        for (int i = 0; i < gridTrans.childCount; i++)
        {
            // Children hidden in the hierarchy are skipped, so they do not count toward Amount.
            if (gridTrans.GetChild(i).gameObject.activeInHierarchy)
            {
                amount++;
            }
        }
        return amount;
    }
}
