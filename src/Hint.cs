using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

/// <summary>
/// Builds one HintSegment from each child transform, in child order, and chains them so each hint
/// reveals one more segment. ShowNext activates every segment from the first up to the current one,
/// and Update makes the active segments' lines pulse.
/// </summary>
public class Hint : MonoBehaviour
{
    private LevelData levelData;
    public List<HintSegment> list;
    private HintSegment currentHint;
    public bool isTutorial = false;

    void Awake()
    {
    }

    public int Count()
    {
        return list.Count;
    }

    public void SetUp(LevelData levelData)
    {
        this.levelData = levelData;
        list = new List<HintSegment>();

        Transform t = transform;

        // Each child needs a LineRenderer and two children whose local positions are the segment's
        // endpoints.
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            try
            {
                HintSegment segment = new HintSegment(child.gameObject, child.GetComponentInChildren<LineRenderer>(),
                    child.GetChild(0).localPosition, child.GetChild(1).localPosition,
                    child.GetComponentsInChildren<TextMesh>(), i);
                list.Add(segment);
            }
            catch
            {
                // A child that cannot be read still gets an empty segment, so list positions keep
                // matching child order.
                list.Add(new HintSegment());
            }
        }

        for (int i = 0; i < list.Count - 1; i++)
        {
            // The last segment's next stays null, which ends the chain.
            list[i].next = list[i + 1];
        }
    }

    public void ShowNext()
    {
        try
        {
            // For example, on the third call currentHint is list[2] and list[0] to list[2] are
            // active. After the last segment currentHint becomes null and the loop throws; the
            // catch then resets it, so the next call starts again at list[0]. An empty list throws
            // and is also reset.
            currentHint = currentHint == null ? list[0] : currentHint.next;
            for (HintSegment item = list[0]; item != currentHint.next; item = item.next)
            {
                item.Active();
            }
        }
        catch (Exception)
        {
            currentHint = null;
        }
    }

    private float angle;

    private void Update()
    {
        // The step is per frame, not per second: one pulse takes about 63 frames, about 1.05 s at
        // the 60 fps that Controller sets.
        angle += 0.1f;
        float c = (float)Math.Sin(angle);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].isActivated)
            {
                list[i].SetAlpha(c);
            }
        }
    }

    public void Active()
    {
        gameObject.active = true;
    }

    public void Deactive()
    {
        gameObject.active = false;
    }

    public void Show()
    {
    }

    public void Hide()
    {
    }
}

/// <summary>
/// One numbered hint line with its two endpoints, and a link to the next segment in the chain.
/// </summary>
[Serializable]
public class HintSegment
{
    public bool isActivated = false;
    public GameObject obj;
    public LineRenderer lr;
    public Vector3 pointA;
    public Vector3 pointB;
    public int index;
    public TextMesh[] hintTexts;
    public HintSegment next;
    private Color c = new Color(1f, 1f, 1f, 1f);

    public HintSegment()
    {
    }

    public HintSegment(GameObject obj, LineRenderer lr, Vector3 pointA, Vector3 pointB, TextMesh[] hintTexts,
        int index)
    {
        this.obj = obj;
        this.lr = lr;
        this.pointA = pointA;
        this.pointB = pointB;
        this.index = index;
        this.hintTexts = hintTexts;

        lr.positionCount = 2;
        // Each end moves 1/11 unit toward the other: A=(1,0,0) and B=(0,0,0) draw from about 0.909
        // to 0.091.
        Vector3 normal = (pointA - pointB).normalized;
        lr.SetPosition(0, pointA - normal / 11);
        lr.SetPosition(1, pointB + normal / 11);

        for (int i = 0; i < hintTexts.Length; i++)
        {
            // Labels are one-based, so the first segment shows "1".
            hintTexts[i].text = (index + 1).ToString();
        }
    }

    public void Active()
    {
        isActivated = true;
        this.obj.SetActive(true);
    }

    public void SetAlpha(float a)
    {
        // A single colour field is reused, and the line's start and end are both set to white with
        // the given alpha.
        c.a = a;
        lr.endColor = lr.startColor = c;
    }
}
