/*
 * Drives one achievement row in the UI. SetUp must run first: it links the panel and stores the
 * base goal. UpdateArchivement doubles that goal per level and redraws the description, reward
 * labels, progress bar and collect tint. Collect hands the row to the panel only when the panel
 * allows collecting and the row is ready.
 */
using UnityEngine;
using UnityEngine.UI;



  public class ArchivementButton : MonoBehaviour {

	public Archivement archivement;
	ArchivementPanel panel;

	[SerializeField]
	Text[] rewardAmountTexts;

	[SerializeField]
	Text nameText;

	[SerializeField]
	Text desText;

	[SerializeField]
	Text progressText;

	[SerializeField]
	Image iconImage;

	[SerializeField]
	Image progressImage;

	[SerializeField]
	Image collectImage;

	public bool isReady;

	/// <summary>
	/// Base goal captured in SetUp; maxProgress is recomputed from it on every update.
	/// </summary>
	int defaultMax;

	void Start () {

	}

	public void UpdateArchivement() {
		// Goal doubles per level, e.g. base 50 at level 2 gives 50 * 4 = 200.
		archivement.maxProgress = defaultMax * (int)Mathf.Pow(2, archivement.level);
		try {
			desText.text = string.Format( LanguageManager.Instance.LookUp("Archivement_"+archivement.id+"_Description") , archivement.maxProgress);
		} catch {
			desText.text = string.Format( archivement.description);
		}
		// rewardAmountTexts needs at least as many entries as prizeAmounts; a zero reward hides
		// its label.
		for ( int i = 0 ; i < archivement.prizeAmounts.Length;i ++) {
			int a = archivement.prizeAmounts[i];

			if (a==0) {
				rewardAmountTexts[i].gameObject.SetActive(false);

			} else {
				rewardAmountTexts[i].gameObject.SetActive(true);
			}
			rewardAmountTexts[i].text = a.ToString();

		}
		// Shown progress is capped at the goal, so 130 of 100 reads "100/100".
		progressText.text = string.Format("{0}/{1}" , Mathf.Min(archivement.currentProgress ,archivement.maxProgress  ) , archivement.maxProgress );
		iconImage.sprite = archivement.iconSprite;
		progressImage.fillAmount = (float)archivement.currentProgress / archivement.maxProgress;
		if (archivement.currentProgress>= archivement.maxProgress) {
			collectImage.color = new Color(0.24705882f,0.9f,0);
			isReady = true;
		} else {
			isReady = false;
			collectImage.color = new Color(0.5f,0.5f,0.5f);
		}
	}

	public void Collect() {
		if (!panel.canCollect) return;
		if (!isReady) {
			SoundManager.Instance.PlaySFX(SFX.notUnlocked , 0.2f );
			return; 
		}
		collectImage.color = new Color(0.5f,0.5f,0.5f);
		panel.Collect(this);
		SoundManager.Instance.PlaySFX(SFX.message , 0.2f );


	}

	public void SetUp(Archivement archivement  , ArchivementPanel panel) {
		this.panel = panel;
		this.archivement = archivement;
		defaultMax = archivement.maxProgress;
		nameText.text = string.Format( LanguageManager.Instance.LookUp("Archivement_"+archivement.id ) );
	}
}
