using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flies prize icons from a start point to the counter and grants one of the prize as each icon lands.
/// Icons are pooled under the holder and reused between runs.
/// </summary>
public class RewardEffect : MonoBehaviour
{
    public static RewardEffect Instance;

    [SerializeField]
    private Transform holder, target;
    private GameObject prefab;

    List<Image> listImg;
    List<Transform> listTransform;
    [SerializeField]
    private ParticleSystem sparkPs, sparkPs2;
    public bool isActive;
    private Transform sparkPsTransform, sparkPs2Transform;
    [SerializeField]
    private Sprite[] iconSprites;

    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
        // Holder and prefab come from child order (0 and 1), so the hierarchy order matters. This
        // overwrites the serialized holder.
        holder = transform.GetChild(0);
        prefab = transform.GetChild(1).gameObject;

        listImg = new List<Image>();
        listTransform = new List<Transform>();
        foreach(Transform t in holder)
        {
            listTransform.Add(t);
            listImg.Add(t.GetComponent<Image>());
        }

        sparkPsTransform = sparkPs.transform;
        sparkPs2Transform = sparkPs2.transform;
    }

    /// <summary>
    /// Calls made while a run is still spawning are ignored. isActive clears once the last icon is
    /// spawned, before it lands.
    /// </summary>
    public void SetUp(int amount, PrizeType type, Vector3 from, Vector3 toPos, bool quick = false) {
        if (isActive)
            return;
        isActive = true;
        StartCoroutine(DoGenerate(amount, type, from, toPos, quick));
    }

    public void SetUp(int amount, PrizeType type, Vector3 from, bool quick = false) {
        if (isActive)
            return;
        isActive = true;
        // Flies to the counter's local position instead of a given target.
        StartCoroutine(DoGenerate(amount, type, from, target.localPosition, quick));
    }

    /// <summary>
    /// Returns pooled icon i, creating new icons from the prefab as needed until index i exists.
    /// </summary>
    Transform Get(int i) {
        try {
            return listTransform[i];
        }
        catch {
            GameObject temp = Instantiate(prefab, holder);
            listTransform.Add(temp.transform);
            listImg.Add(temp.GetComponent<Image>());
            return Get(i);
        }
    }

    IEnumerator DoGenerate(int amount, PrizeType type, Vector3 from, Vector3 toPos, bool quick) {
        // The total spawn time is fixed, so the gap shrinks as the count grows. For example, 10
        // icons not quick gives 0.9 / 10 = 0.09 s between spawns.
        float time = quick ? .3f : .9f;
        time /= amount;
        sparkPsTransform.localPosition = from;
        sparkPs2Transform.localPosition = toPos;
        for(int i = 0; i < amount; i++) {
            Get(i);
            StartCoroutine(DoPopUp(i, type, from, toPos));
            yield return new WaitForSeconds(time);
        }
        isActive = false;
    }

    /// <summary>
    /// Quadratic Bézier from a to o, with b as the control point. At t = 0.5 it gives 0.25a + 0.5b
    /// + 0.25o.
    /// </summary>
    Vector3 CalculatePoint(float t, Vector3 a, Vector3 b, Vector3 o) {
        float u = 1-t;
		float tt = t*t;

		return u*u*a + 2*u*t*b + tt*o;
    }

    IEnumerator DoPopUp(int index, PrizeType type, Vector3 from, Vector3 toPos) {
        Transform t = listTransform[index];
        listImg[index].sprite = iconSprites[(int)type];
        t.gameObject.SetActive(true);
        // Scatters the start by up to 25 units so icons don't stack.
        t.localPosition = from + (Vector3)Random.insideUnitCircle * 25f;
        sparkPsTransform.localPosition = t.localPosition;
        sparkPs.Play();

        Vector3 originPos = t.localPosition;
        t.localScale = Vector3.zero;
        Vector3 to = Vector3.one;
        while(t.localScale.x < 1) {
            // Grows 0.14 per frame, so it reaches full size in about 8 frames.
            t.localScale = Vector3.MoveTowards(t.localScale, to, .14f);
            yield return null;
        }
        t.localScale = to;
        // A random control point between start and target gives each icon its own arc.
        Vector3 oPos = new Vector3(Random.Range(originPos.x, toPos.x), Random.Range(originPos.y, toPos.y));
        yield return new WaitForSeconds(.02f);
        float timer = 0;
        float increaseValue = Random.Range(1.7f, 2f);
        while(timer < 1) {
            t.localPosition = CalculatePoint(timer, originPos, oPos, toPos);
            // The rate starts at 1.7–2 per second and rises each frame, so icons speed up toward
            // the counter.
            timer += Time.deltaTime * increaseValue;
            increaseValue += Time.deltaTime;
            yield return null;
        }
        t.localPosition = toPos;

        to = Vector3.zero;
        while(t.localScale.x > 0) {
            t.localScale = Vector3.MoveTowards(t.localScale, to, .5f);
            yield return null;
        }

        // Grants one of the prize per landed icon, not per run.
        Controller.RewardHandler(1, type);
        // The int overload of Random.Range excludes its upper bound, so this picks one of
        // coinSingle1 through coinSingle6.
        SFX sfx = (SFX)Random.Range((int)SFX.coinSingle1, (int)SFX.coinSingle6 + 1);
        SoundManager.Instance.PlaySFX(sfx, 0.15f);
        sparkPs2.Play();
        t.gameObject.SetActive(false);
    }
}
