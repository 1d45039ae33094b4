// Stand-in for the NGUI plug-in: grid and table layout, scroll view, and the infinite list add-on.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Lays the children out in one row, a cell apart.
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    public List<Transform> GetChildList()
    {
        List<Transform> l = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++) l.Add(transform.GetChild(i));
        return l;
    }

    public Transform GetChild(int index)
    {
        List<Transform> l = GetChildList();
        return index < l.Count ? l[index] : null;
    }

    public bool RemoveChild(Transform t)
    {
        List<Transform> l = GetChildList();
        if (!l.Remove(t)) return false;
        Lay(l);
        return true;
    }

    public void Reposition() { Lay(GetChildList()); }

    void Lay(List<Transform> l)
    {
        for (int i = 0; i < l.Count; i++) l[i].localPosition = new Vector3(cellWidth * i, 0f, l[i].localPosition.z);
    }
}

// Stacks the active rows downwards, each as tall as its widget.
public class UITable : MonoBehaviour
{
    public void Reposition()
    {
        float y = 0f;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform c = transform.GetChild(i);
            if (!c.gameObject.activeSelf) continue;
            UIWidget w = c.GetComponent<UIWidget>();
            c.localPosition = new Vector3(0f, y, c.localPosition.z);
            y -= w != null ? w.height : 0;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public PageController pageController;
    Vector3 mStartPos;
    Vector2 mStartOffset;
    bool mSaved;

    void Awake() { Save(); }

    void Save()
    {
        if (mSaved) return;
        mSaved = true;
        mStartPos = transform.localPosition;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) mStartOffset = p.clipOffset;
    }

    public void ResetPosition()
    {
        Save();
        transform.localPosition = mStartPos;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) p.clipOffset = mStartOffset;
    }

    // Moves the content; the panel's clip offset moves the other way.
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) p.clipOffset -= new Vector2(relative.x, relative.y);
    }

    // Drag entry: releasing ends the drag and turns the page.
    public void Press(bool pressed)
    {
        if (!pressed && pageController != null) pageController.DragFinish();
    }
}

public class InfiniteListPopulator : MonoBehaviour
{
    public Action<InfiniteListPopulator, int> onEndScrolled;
    public ArrayList dataList = new ArrayList();

    public int dataCount { get { return dataList.Count; } }

    public void InitTableView(ArrayList data, List<int> sectionsIndices, int startIndex)
    {
        dataList = data;
    }

    public void RefreshItemViews() { }

    public void Clear()
    {
        dataList = new ArrayList();
    }
}
