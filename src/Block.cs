/*
 * A puzzle block made of child Piece objects, all parented under a holder that rotates around
 * center. SetUp must run before any input. It caches components, builds the holder, normalizes the
 * outline, recenters the collider and colors the pieces. A coroutine then applies the starting
 * rotation and registers the block with the board. When rotation is allowed, a quick tap rotates
 * the block. A longer press or drag lifts it and draws a board shadow while it moves. On release
 * it snaps to the nearest grid cell. A movable block the board rejects returns to its tray
 * position, set by Stock.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;



public class Block : MonoBehaviour  {

	public List<Piece> pieces = new List<Piece>();

	Transform _transform;
	Transform holder;
	public int currentRotation;
	[SerializeField]
	Vector3 center = new Vector3(0,0,0);

	/// <summary>
	/// Grid cell from the last snap, -99 until set.
	/// </summary>
	public int x = -99 ,y = -99;
	public int rotateDelta = 90;
	Camera cam;
	public bool canInteract, canRotate, canMove;
	[SerializeField]
	Vector3 delta = new Vector3(0,0);

	/// <summary>
	/// Tray position saved by Stock, reused when a placement is rejected.
	/// </summary>
	Vector3 stockPos;

	LineRenderer outline;

	[SerializeField]
	GameObject spinIcon;

	[SerializeField]
	bool overrideCollider;

	[SerializeField]
	Vector2[] defaultColliderPoints;

	[SerializeField]
	Vector2[] bigColliderPoints;

	PolygonCollider2D collider;

	Vector3 defaultOffset;
	/// <summary>
	/// Added to the drag target so the block rides 1.5 units above the grab point.
	/// </summary>
	Vector3 offsetY = new Vector3(0,1.5f);
	Vector3 bigOffset;

	bool isSelected;
	Vector3 currentPosition;
	float timer;
	bool pickUp;

	float offX , offY;
	Vector3 offset ;

	void Start () {
	}

	Vector3 lastPos;
	public void Stock(Vector3 pos ) {
		stockPos = pos;
		_transform.position = pos;
		// Tray blocks are drawn at 1 / 1.35 scale, about 0.74.
		_transform.localScale = Vector3.one / 1.35f;
		delta = Vector3.zero;
		for ( int i = 0 ; i < pieces.Count ; i ++) {
			pieces[i].Set();
		}
		if (collider!=null)
			collider.points = bigColliderPoints;
	}

	/// <summary>
	/// True only when every piece's own Check passes; a block with no pieces returns true.
	/// </summary>
	public bool Check() {
		for (int i = 0 ; i < pieces.Count ;i ++) {
			if (!pieces[i].Check()) 
				return false;

		}
		return true;
	}

	public void HideSpinIcon() {
		spinIcon.SetActive(false);
		outline.gameObject.SetActive(false);

	}

	public void SetUp(bool canInteract , bool canRotate , bool canMove  ,  int destinationX , int destinationY , int rotation , Color[] mainColors ,  int rotateDelta) {
		_transform = transform;
		// Pieces and outline are reparented to this holder at center, so rotation pivots around
		// center rather than the block origin.
		holder = new GameObject().transform;
		holder.parent = _transform;
		holder.localPosition = center;
		cam = Camera.main;
		this.canInteract = canInteract;
		this.canRotate = canRotate;
		this.canMove = canMove;
		this.rotateDelta = rotateDelta;

		currentRotation = 0;
		pieces = new List<Piece>( GetComponentsInChildren<Piece>() );

		// Fixed blocks take their cell and starting quarter turns from the arguments. Movable ones
		// start at rotation 0 with x and y unset.
		if (!canMove) {
			x = destinationX;
			y = destinationY;
			currentRotation = rotation;
		}
		spinIcon = transform.Find("Spin").gameObject ;

		if (spinIcon != null) {
			if (canRotate) {
				spinIcon.SetActive(true);
			} else {
				spinIcon.SetActive(false);
			}
		}


		_transform.position = new Vector3( destinationX , destinationY );

		if (outline == null ) {
			outline = GetComponentInChildren<LineRenderer>();

		}

		collider = GetComponent<PolygonCollider2D>();



		outline.transform.localScale = new Vector3( 0.1f , 0.1f , 1f );
		// Truncates each outline point to a tenth and scales it by 10 to match the 0.1 local
		// scale, e.g. x 1.27 becomes 1.2 and then 12.
		for ( int i = 0 ; i < outline.positionCount; i ++) {
			Vector3 tep = outline.GetPosition(i);
			tep.x = (int)(tep.x * 10)  /10f;
			tep.y = (int)(tep.y * 10)  /10f;
			tep.z = 0;
			outline.SetPosition(i , tep * 10);
		}

		outline.startWidth = outline.endWidth= 1f;
		outline.numCornerVertices = 12;

		outline.sortingOrder = 20;
		outline.transform.parent = holder;
		outline.gameObject.SetActive(false);
		outline.material = BoardManager.Instance.outlineMaterial;


		if (collider!= null) {
			Vector2[] points = collider.points;




			// Moving the offset to center and shifting the points by -center leaves the collider's
			// shape where it was.
			collider.offset = center;
			for ( int i = 0 ; i  < points.Length; i ++)points[i] = points[i] -(Vector2)center ;
			collider.points = points ;

			defaultColliderPoints = collider.points;
			bigColliderPoints = collider.points;
			// Each bigColliderPoints entry is doubled, and Stock uses these points for the tray
			// state.
			for ( int i = 0 ; i < bigColliderPoints.Length ; i++) 
				bigColliderPoints[i] *=2;
		}




		// mainColors needs one color per child Piece, in GetComponentsInChildren order.
		for (int i = 0 ; i < pieces.Count; i ++) {
			pieces[i].SetColor(mainColors[i]);
			pieces[i].transform.parent = holder;
			pieces[i].Set();
		}
		StartCoroutine(DoInitRotate());
	}

	/// <summary>
	/// Endless loop that scrolls the outline texture horizontally by 0.02 per second of game time.
	/// </summary>
	IEnumerator DoOutlineEffect () {
		var renderer = outline.GetComponent<Renderer>();
		float scrollSpeed = 0.02f;
		Vector3 oV = new Vector3();


		while(true){
			float offset = Time.time * scrollSpeed;
			oV.x = offset;
			renderer.material.SetTextureOffset("_MainTex", oV);
			yield return new WaitForFixedUpdate();

		}

	}

	/// <summary>
	/// Waits a frame, unregisters, and applies currentRotation quarter turns, e.g. 2 gives 180
	/// degrees. It then refreshes the pieces and waits another frame before registering again.
	/// </summary>
	IEnumerator DoInitRotate() {
		yield return null;

		BoardManager.Instance.UnRegister(this);
		holder.localEulerAngles = new Vector3(0,0, 90 * currentRotation );
		for ( int i = 0 ; i < pieces.Count; i ++) pieces[i].Set();

		yield return null;
		BoardManager.Instance.Register(this);
	}

	/// <summary>
	/// A press starts a pickup. It records the time for tap detection and the start position, frees
	/// the board cells, pops the block up, raises its sorting and shows the outline. The pickup
	/// sound plays 0.15 s later and is cancelled if the release is a tap.
	/// </summary>
	void OnMouseDown() {
		if (!BoardManager.Instance.canUse) return ;
		if (canInteract) {
			if (!isSelected) {
				timer = Time.timeSinceLevelLoad ;
				currentPosition = _transform.localPosition;
				BoardManager.Instance.UnRegister(this);
				isSelected = true;
				StartCoroutine(DoPopUp());
				SetFront();
				outline.gameObject.SetActive(true);
				pickUp = true;
				Invoke("PlayPickUpSFX" , 0.15f );
				// Pointer-to-block offset, kept so dragging doesn't jump the block onto the
				// pointer.
				offset  = ToWorldPosition( Input.mousePosition) -  _transform.position;
			}

		}
	}

	void PlayPickUpSFX() {
		if (pickUp) SoundManager.Instance.PlaySFX(SFX.pickUp , 0.2f);
	}

	public void SetFront() {
		for ( int i =0 ; i < pieces.Count ; i ++ ){
			pieces[i].SetFront();
		}
		// Raised sorting draws a selected block above resting ones, whose orders SetBack restores.
		outline.sortingOrder = 26;
		spinIcon.GetComponent<SpriteRenderer>().sortingOrder = 26;
	}

	public void SetBack() {
		for ( int i =0 ; i < pieces.Count ; i ++ ){
			pieces[i].SetBack();
		}
		outline.sortingOrder = 20;
		spinIcon.GetComponent<SpriteRenderer>().sortingOrder = 16;
	}

	/// <summary>
	/// Eases scale toward 1.1 until it passes 1.095, then back toward 1 until it is under 1.05. It
	/// stops early if the block is released.
	/// </summary>
	IEnumerator DoPopUp() {
		Vector3 to = new Vector3(1.1f , 1.1f , 1f)    ;
		while( _transform.localScale.x < 1.095f && isSelected) {
			_transform.localScale = Vector3.Lerp(  _transform.localScale , to , 0.35f);
			yield return null;

		}

		to = new Vector3(1 , 1 , 1)    ;
		while( _transform.localScale.x >1.05f && isSelected) {
			_transform.localScale = Vector3.Lerp(_transform.localScale , to , 0.2f);
			yield return null;

		}
	}

	Vector3 ToWorldPosition(Vector3 input ) {
		Vector3 tep = cam.ScreenToWorldPoint(input);
		tep.z = 0;
		return tep;

	}

	/// <summary>
	/// Rounds the local position to the nearest cell, e.g. (2.6, -0.4) becomes (3, 0). If the board
	/// accepts the block, it gets full scale and the normal collider. Otherwise a movable block
	/// goes back to the tray, and a fixed one stays at the rounded cell.
	/// </summary>
	public void SnapToGrid() {
		Vector3 currentPos = _transform.localPosition;
		x = Mathf.RoundToInt(currentPos.x);
		y = Mathf.RoundToInt(currentPos.y);
		_transform.localPosition = new Vector3(x , y);

		// check available
		// restore local scale
		if ( BoardManager.Instance.Register(this)){
			_transform.localPosition = new Vector3(x , y);
			_transform.localScale = Vector3.one;
			if (collider!=null)
				collider.points = defaultColliderPoints;

		} else if (canMove) {
			Stock(stockPos);
		}

	}

	void OnMouseDrag() {
		if (canInteract)  {
			if (canMove) {
				if (!isSelected) return;
				Vector3 targetPosition = ToWorldPosition(Input.mousePosition);
				targetPosition = targetPosition - offset +  offsetY;
				// Drag moves within 0.5 units of the pickup position are ignored. Past that,
				// currentPosition becomes a far sentinel so later small moves pass through.
				if (Vector3.Distance(currentPosition, targetPosition) < 0.5f)
				return;
				if (currentPosition.x != -999) currentPosition = new Vector3(-999 , 999 );
				
				// Closes half the remaining distance each drag event to smooth the motion.
				_transform.localPosition = Vector3.Lerp(_transform.localPosition,  targetPosition, 0.5f);

				for (  int i = 0  ; i < pieces.Count ; i ++) pieces[i].Set();

				
				// if move then effect
				BoardManager.Instance.DrawShadow(this);
				// delta records movement since the previous drag event.
				delta = -lastPos+_transform.localPosition;
				lastPos = _transform.localPosition;
				


			}
		}
		
	}

	/// <summary>
	/// With rotation allowed, a release within 0.15 s of the press counts as a tap and rotates the
	/// block, while a longer hold places it. Without rotation, every release places the block with
	/// a sound and a smoke effect in a random piece's color.
	/// </summary>
	void OnMouseUp() {
		if (!BoardManager.Instance.canUse) return ;
		if (canInteract) {
			if (canRotate) {
				float duration = Time.timeSinceLevelLoad - timer;
				timer = 0;
				if (duration < 0.15f) {
					pickUp = false;
					Rotate();
					SoundManager.Instance.PlaySFX(SFX.rotate , 0.6f);

				} else {
					BoardManager.Instance.RemoveShadow();
					SetBack();
					SnapToGrid();
				}
			} else {
				SoundManager.Instance.PlaySFX(SFX.place , 0.6f);



				BoardManager.Instance.RemoveShadow();
				SetBack();
				SnapToGrid();
				EffectManager.Instance.GetEffect(EffectType.Smoke).Active(_transform.position + center , pieces[Random.Range(0 , pieces.Count)].mainColor);
			}
			outline.gameObject.SetActive(false);
			delta = Vector3.zero;
			isSelected = false;

		}
	}

	bool isRotating;

	/// <summary>
	/// Ignored while a rotation animation runs. Adds rotateDelta / 90 quarter turns and wraps to 0
	/// at 4 or more.
	/// </summary>
	public void Rotate() {
		if (isRotating) return;
		isRotating = true;

		currentRotation +=rotateDelta/ 90;
		if ( currentRotation >= 4) {
			currentRotation = 0;
		}
		StartCoroutine(DoRotate());
	}

	/// <summary>
	/// Runs after the animation: frees the old cells, refreshes piece positions and re-snaps so the
	/// board sees the new footprint.
	/// </summary>
	public virtual void OnRotate() {
		BoardManager.Instance.UnRegister(this);
		
		for ( int i = 0 ; i < pieces.Count;i ++) {
			pieces[i].Set();
		}

		SetBack();
		SnapToGrid();
	}

	IEnumerator DoRotate () {

		float angle = 0 ;
		float defaultAngle = holder.localEulerAngles.z;

		// Turns clockwise by 15 degrees per frame for each 90 of rotateDelta. A 90-degree step
		// takes 7 frames, for angles 0 to 90, and then the exact final angle is set.
		while(angle<= rotateDelta) {
			
			holder.localEulerAngles = new Vector3(0,0, defaultAngle- angle);
			angle+= (15) * (rotateDelta / 90);
			yield return null;
		}
		isRotating = false;
		holder.localEulerAngles = new Vector3(0,0,(int)(defaultAngle - rotateDelta ));
		OnRotate();

		
	}

	public void PopUpUntilTouch() {
		StartCoroutine ( DoPopUpUntilTouch() );
	}
	/// <summary>
	/// Pulses holder and outline scale on a sine advancing 10 degrees per frame until the block is
	/// selected, then restores both scales.
	/// </summary>
	IEnumerator DoPopUpUntilTouch() {
		outline.gameObject.SetActive(true);
		float angle = 0;
		Transform outlineTransform = outline.transform;
		Vector3 defaultScale = holder.localScale;
		Vector3 defaultScale2 = outlineTransform.localScale;
		while(!isSelected) {
			float sinVal = Mathf.Sin(angle)/ 20 ;
			holder.localScale = defaultScale + new Vector3(sinVal , sinVal , 1);
			outlineTransform.localScale = defaultScale2 + new Vector3(sinVal/ 10 , sinVal/ 10 , 1);
			angle += Mathf.PI / 18 ;
			
			yield return null; 
		}

		holder.localScale = defaultScale;
		outlineTransform.localScale = defaultScale2;
	}
}
