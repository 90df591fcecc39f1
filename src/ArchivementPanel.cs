/*
 * Lists achievements and handles reward collection. Init pairs each child button under content
 * with the achievement at the same index, restores its saved level and builds the row. Refresh
 * recomputes progress from saved stats, chosen by achievement name, and redraws every row. Collect
 * grants the first nonzero reward, raises and saves the level, and blocks further collecting for
 * 0.8 seconds through canCollect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ArchivementPanel : Panel {

	public static ArchivementPanel Instance ;

	[SerializeField]
	List<Archivement> archivements;


	[SerializeField]
	Transform content;

	[SerializeField]
	List<ArchivementButton> buttons;

	[SerializeField]
	Canvas myCanvas;

	public bool canCollect = true;

	public override void Init () {
		Instance = this;
		buttons = new List<ArchivementButton>();
		for ( int i = 0 ; i < content.childCount ; i ++ ) {
			buttons.Add( content.GetChild(i).GetComponent<ArchivementButton>() );
		}
		// The bound is the button count, so archivements needs at least one entry per child of
		// content.
		for ( int i =0 ; i < buttons.Count;i ++ ) {
			archivements[i].level = PrefInfo.GetArchivementLevel(archivements[i].id);
			buttons[i].SetUp( archivements[i] , this );
			buttons[i].UpdateArchivement();
		}

	}

	public override void Active ()
	{
		base.Active();

	}

	public Archivement GetArchivement(int id) {
		// Looks up by list position, not by the id field.
		return archivements[id];
	}

	void ResetCollect() {
		canCollect = true;
	}

	public void Collect(ArchivementButton button ) {
	
		if (!canCollect) 
			return;
		

		// Cleared at once so taps in the next 0.8 seconds are ignored until ResetCollect runs.
		canCollect = false;
		Archivement archivement = button.archivement;
		if (button.isReady) {
			
			List<int> prizeAmounts = new  List<int>();
			List<PrizeType> prizeTypes = new  List<PrizeType>();
			// Prize type is the array index cast to PrizeType, and zero amounts are skipped. For
			// example {0, 5, 10} yields types 1 and 2 with amounts 5 and 10.
			for ( int i = 0 ; i < archivement.prizeAmounts.Length ; i ++) {
				if (archivement.prizeAmounts[i] !=0) {
					prizeAmounts.Add( archivement.prizeAmounts[i] );
					prizeTypes.Add( (PrizeType)i );
				}
			}
			Vector2 pos;
			// Converts the pointer into canvas-local coordinates to use as the effect's start
			// point.
			RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvas.transform as RectTransform  ,  Input.mousePosition ,myCanvas.worldCamera  , out pos );
			
			// Only the first nonzero prize is passed to the reward effect.
			RewardEffect.Instance.SetUp( prizeAmounts[0] , prizeTypes[0] , pos , new Vector3( 72,268 )   , false);
			archivement.level ++;
			PrefInfo.SetArchivementLevel( archivement.id , archivement.level );
			button.UpdateArchivement();
			Invoke("ResetCollect" , 0.8f);
		}
	
	}

	/// <summary>
	/// Skips one frame, then polls every frame until the effect is inactive before invoking the
	/// callback.
	/// </summary>
	public IEnumerator WaitForObjThen(RewardEffect re , UnityEngine.Events.UnityAction call){
		yield return null;
		while( re.isActive) {
			yield return null;
		}
		call();
		
	}



	public void UpdateStats() {
		for ( int i = 0 ; i < archivements.Count; i ++) {
			Archivement archivement = archivements[i];

			// Achievements with any other name keep their current progress.
			switch (archivement.name) {

			case("SLICE ADDICTION"):
				archivement.currentProgress = PrefInfo.GetTotalCut();
				break;
			case("MASTER CUT"):
				int totalLevelFinished = 0;

				// Sums finished levels over game modes 0 to TOTAL_MODE - 1.
				for ( int j= 0 ; j < Controller.TOTAL_MODE ; j ++ ) {
					totalLevelFinished+= PrefInfo.GetTotalFinishedLevel((GameMode)j);
				}
				archivement.currentProgress= totalLevelFinished;
				break;

			case("LOYALTY"):
				archivement.currentProgress = PrefInfo.GetTotalPlayTime();
				break;
			}
				
			
		}
		int ready = 0;
		// Assumes buttons holds one entry per achievement in the same order.
		for ( int i = 0 ; i < archivements.Count ; i ++) {
			
			buttons[i].UpdateArchivement();
			if (buttons[i].isReady) 
				ready ++;
		}
	}

	public override void Refresh () {
	
		UpdateStats();
		
	}
}
