/*
 * Runs a daily prize wheel: Active shows the panel only when IsReady found no spin recorded for
 * today's date, Spin starts a motion that Update drives through four phases, and OnSpinSucceed
 * reads the stopped angle to pick a prize. Update turns the wheel by a velocity in degrees per
 * frame, and the handle dip and tick sound follow the same angle. After a finished spin the button
 * offers one extra spin, then becomes a close button. The real time fetched after each spin is
 * saved as the last spin, so IsReady stays false until the date changes.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DailySpin : Panel
{
    public static DailySpin Instance;

    [SerializeField] private Button spinBtn;

    /// <summary>
    /// Slowdown input: speed is (2x+1)/(x-1)-2, which equals 3/(x-1), so x = 1.1 gives 30 degrees
    /// per frame.
    /// </summary>
    private float x = 1.1f;
    bool isHoldOver = true;
    /// <summary>
    /// Seconds to stay at full speed; DelaySpin draws it between 1 and 3.
    /// </summary>
    float holdTimer = 1f;
    /// <summary>
    /// How fast x grows per second during slowdown; a larger rate stops the wheel sooner.
    /// </summary>
    private float rate = 1f;
    /// <summary>
    /// Slot index seen on the previous frame, so one tick plays each time the wheel enters a new
    /// 45-degree slot.
    /// </summary>
    private int lastSlot = -1;
    private Vector3 velocity = new Vector3(0, 0, 0);

    [SerializeField] private Transform wheelTransform;
    [SerializeField] private Transform content;
    [SerializeField] private Prize[] prizes;
    [SerializeField] private Sprite[] iconSprites;
    [SerializeField] private Transform handle;

    /// <summary>
    /// Cleared by Spin and set again in OnSpinSucceed, so presses during a spin are ignored.
    /// </summary>
    private bool canSpin = true;

    public bool isSpinReady;

    private float currentMusicVol;

    private bool isSpinning;
    private bool isSlowedDown;
    private bool isAtFullSpeed;
    private float startVel;

    void Start()
    {
        
    }

    /// <summary>
    /// Close SpinWheel
    /// </summary>
    public override void Close()
    {
        base.Close();

        SoundManager.Instance.ChangeVolumn(currentMusicVol);
    }

    /// <summary>
    /// Active Spinwheel
    /// </summary>
    public override void Active()
    {
        // Without a spin available the call does nothing and the panel stays hidden.
        if (isSpinReady)
        {
            // Keeps what ChangeVolumn returns so Close can pass it back when the panel shuts.
            currentMusicVol = SoundManager.Instance.ChangeVolumn(0.05f);

            BackButton.Instance.SetUp(this);
            gameObject.active = true;
            spinBtn.GetComponentInChildren<Text>().text = string.Format(LanguageManager.Instance.LookUp("SPIN_LETS_SPIN_TEXT"));
        }
    }

    int spinCount = 0;

    /// <summary>
    /// Action called when player click button Take it!!! 
    /// </summary>
    public void OnRewardGetSpin()
    {
        // Resetting the count makes the next finished spin offer another spin instead of closing.
        spinCount = 0;

        // Recording an old last spin time makes IsReady see a different date and set isSpinReady,
        // which Active requires.
        PrefInfo.SetLastSpinTime(new System.DateTime(1920, 2, 2));
        IsReady(System.DateTime.Now);
        MenuController.Instance.SetSpinReady(System.DateTime.Now);

        spinBtn.GetComponent<Image>().color = new Color(255f/255f, 201f / 255f, 31f / 255f);
        spinBtn.GetComponentInChildren<Text>().text = string.Format(LanguageManager.Instance.LookUp("SPIN_LETS_SPIN_TEXT"));
        spinBtn.onClick.RemoveAllListeners();
        spinBtn.onClick.AddListener(() => {
            Spin();
        });

        Active();
    }

    /// <summary>
    /// Check whether you will have a chance to spin wheel
    /// </summary>
    /// <param name="now"></param>
    /// <returns></returns>
    public bool IsReady(DateTime now)
    {
        DateTime lastSpin = PrefInfo.GetLastSpinTime();

        // Only the calendar day matters: a spin at any time earlier today blocks, while one from
        // yesterday, even a minute before midnight, allows a new spin.
        if (now.Date.ToShortDateString().Equals(lastSpin.Date.ToShortDateString()))
        {
            isSpinReady = false;
        }
        else
        {
            isSpinReady = true;
        }

        return isSpinReady;
    }

    /// <summary>
    /// Angular velocity
    /// </summary>
    private void Update()
    {
        if (isSpinning)
        {
            // Speed-up phase: startVel grows by 0.05 each frame and is added to velocity, so after
            // n frames velocity is 0.05·n(n-1)/2, reaching the 32 cap on frame 37.
            if (!isAtFullSpeed)
            {
                velocity.z += startVel;
                velocity.z = Mathf.Min(32, velocity.z);
                startVel += 0.05f;

                wheelTransform.localEulerAngles += velocity;

                if (velocity.z >= 32)
                {
                    isHoldOver = false;
                    isAtFullSpeed = true;
                    velocity.z = 32;
                }
            }
            else
            if (!isHoldOver)
            {
                // Hold phase: the wheel keeps turning at 32 degrees per frame until holdTimer runs
                // out.
                if (holdTimer > 0)
                {
                    holdTimer -= Time.deltaTime;
                }
                else
                {
                    isHoldOver = true;
                    isSlowedDown = false;
                }
                wheelTransform.localEulerAngles += velocity;
            }
            else
            if (!isSlowedDown)
            {
                // Slowdown phase: as x grows by deltaTime·rate, 3/(x-1) falls from 30 and drops
                // below 0.9 once x passes about 4.33, roughly 3.2 seconds at rate 1.
                velocity.z = (2 * x + 1) / (x - 1) - 2;
                wheelTransform.localEulerAngles += velocity;
                x += Time.deltaTime * rate;

                if (velocity.z < 0.9f)
                {
                    isSlowedDown = true;
                }
            }
            else
            {
                // Final phase: velocity loses one degree per frame for each second, so from under
                // 0.9 it reaches zero in under 0.9 seconds, which ends the spin and awards the
                // prize.
                velocity.z -= Time.deltaTime;

                if (velocity.z < 0)
                {
                    velocity.z = 0;
                    isSpinning = false;
                    OnSpinSucceed();
                }
                wheelTransform.localEulerAngles += velocity;                
            }

            // slot is the wheel position in slots; the handle dips towards -45° during the first 20%
            // of each slot, e.g. 4.5° into a slot gives -45°, and from 9° on it is back at 0.
            float slot = wheelTransform.localEulerAngles.z / 45f;
            float handleAngle = Mathf.Sin(Mathf.Clamp(slot - (int)slot, 0, 0.2f) / 0.2f * Mathf.PI) * -45;

            handle.localEulerAngles = new Vector3(0, 0, handleAngle);

            if (lastSlot != (int)slot)
            {
                SoundManager.Instance.PlaySFX(SFX.spin, 0.1f);
                lastSlot = (int)slot;
            }
        }
    }

    /// <summary>
    /// Spin button pressed here
    /// </summary>
    public void Spin()
    {
        if (!canSpin)
            return;

        canSpin = false;
        spinCount++;

        // Greyed while the spin runs; OnSpinSucceed restores the yellow colour.
        spinBtn.GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f);

        SoundManager.Instance.PlaySFX(SFX.spinactive, 0.5f);

        StartCoroutine(DelaySpin());
    }

    private IEnumerator DelaySpin()
    {
        // Motion state is reset only after this delay, so each spin starts from rest with a fresh
        // random hold time and slowdown rate.
        yield return new WaitForSeconds(0.34f);

        isSpinning = true;
        isSlowedDown = false;
        isHoldOver = true;
        isAtFullSpeed = false;
        holdTimer = UnityEngine.Random.Range(1f, 3f);
        rate = UnityEngine.Random.Range(0.85f, 1.1f);
        velocity = Vector3.zero;
        x = 1.1f;
        startVel = 0f;

        SoundManager.Instance.PlaySFX(SFX.spinmusic, 0.8f);
    }

    /// <summary>
    /// Success spinning and receive a reward
    /// </summary>
    public void OnSpinSucceed()
    {
        canSpin = true;

        float angle = wheelTransform.localEulerAngles.z;
        float arrow = handle.localEulerAngles.z;

        // The stopped angle picks a 45-degree slot from 0 to 7, so prizes is read at indexes up to
        // 7.
        int slot = (int)angle / 45;
        // The handle's dip of -45 to 0 reads back as 315 to 360, so a value above 300 means it is
        // still caught at the start of the slot and the previous slot wins; e.g. angle 2 gives
        // slot 0, handleBack 1, index -1, which wraps to the last prize.
        int handleBack = (arrow < 360 && arrow > 300) ? 1 : 0;
        int index = slot - handleBack;

        if (index < 0)
            index = prizes.Length - 1;

        SoundManager.Instance.PlaySFX(SFX.spinwin, 0.7f);
        EffectManager.Instance.FireWork();

        RewardEffect.Instance.SetUp(prizes[index].amount, prizes[index].type, wheelTransform.localPosition, false);

        // spinCount is 1 after the first spin, so that one offers another spin; later spins turn
        // the button into a close button.
        if (spinCount <= 1)
        {
            spinBtn.GetComponent<Image>().color = new Color(255f / 255f, 201f / 255f, 31f / 255f);
            spinBtn.GetComponentInChildren<Text>().text = string.Format(LanguageManager.Instance.LookUp("Spin_Another_Text"));
            spinBtn.onClick.RemoveAllListeners();
            spinBtn.onClick.AddListener(() => {
                GetMoreSpin();
            });
        }
        else
        {
            spinBtn.GetComponent<Image>().color = new Color(255f / 255f, 201f / 255f, 31f / 255f);
            spinBtn.GetComponentInChildren<Text>().text = string.Format(LanguageManager.Instance.LookUp("Spin_BackHome_Text"));
            spinBtn.onClick.RemoveAllListeners();
            spinBtn.onClick.AddListener(() => {
                Close();
            });
        }        

        // The fetched time, not the local clock, is saved as the last spin, which makes IsReady
        // false for the rest of that day.
        StartCoroutine(MasterControl.Instance.GetRealTime((time) => {
            PrefInfo.SetLastSpinTime(time);
            MenuController.Instance.SetSpinReady(time);
        }));
    }

    /// <summary>
    /// Get one more spin
    /// </summary>
    public void GetMoreSpin()
    {
        OnGetMoreSpin();
    }

    /// <summary>
    /// This is a callback, when player received a video reward
    /// </summary>
    public void OnGetMoreSpin()
    {
        Spin();
    }

    /// <summary>
    /// init
    /// </summary>
    public override void Init()   
    {
        Instance = this;

        // Labels start at -22.5 degrees and step by -45, putting each at the middle of its slot;
        // content must not have more children than prizes has entries.
        Vector3 step = new Vector3(0, 0, -22.5f);
        int index = 0;

        foreach (Transform t in content)
        {
            Prize p = prizes[index];
            t.localEulerAngles = step;
            step.z -= 45f;
            t.GetChild(0).GetComponent<Text>().text = p.amount.ToString();
            // The prize type's numeric value indexes iconSprites.
            t.GetChild(1).GetComponent<Image>().sprite = iconSprites[(int)p.type];
            index++;
        }

        spinBtn.onClick.AddListener(() =>
        {
            Spin();
        });
    }
}
