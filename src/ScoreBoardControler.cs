/*
 * Drives the two player score boards. On each frame it finds the current player's frame and, when
 * the 1P board's tween turns to reverse, scrolls its list so that frame shows. It shows or hides
 * both scroll lists from the tween's progress. After Update, it copies a drag on either list onto
 * the other so both stay level. Public methods show, hide or reopen the boards.
 */
using UnityEngine;
using AnimationOrTween;

public class ScoreBoardControler : MonoBehaviour {

	// スコアボードコントローラスクリプト
	GameScript	gameScript;		// ゲーム進行スクリプト
	
	public UIRoot		scoreUIRoot;	// スコアボード表示ルート
	
	GameObject			scoreBoard1P;		// 1Pのスコアボード
	GameObject			scoreBoard2P;		// 2Pのスコアボード
	GameObject			scoreBoard1PArrow;		// 戻り矢印
	GameObject			scoreBoard2PArrow;		// 戻り矢印

	GameObject			scrollList1P;		// スクロールリスト
	GameObject			scrollList2P;		// スクロールリスト
	
	UIDraggablePanel	scrollListDraggable1P;		// スクロールリストのドラッグ用
	UIDraggablePanel	scrollListDraggable2P;		// スクロールリストのドラッグ用
	
	Vector3				prePosition1P;
	Vector3				prePosition2P;
	
	Direction			preDirection;
	
	// Use this for initialization
	void Start () {
		// matchmakerのgameobject取得
		GameObject matchmaker = GameObject.Find("MatchMaker");
		if(matchmaker != null) {
			// コントローラスクリプト
			gameScript = matchmaker.GetComponent<GameScript>();
		}
		
		// スコアボード取得
		scoreBoard1P = GameObject.Find("ScoreBoard1P/Position/Score Panel");
		scoreBoard2P = GameObject.Find("ScoreBoard2P/Position/Score Panel");
		scoreBoard1PArrow = GameObject.Find("ScoreBoard1P/Position/Score Panel/Window/Sprite (Red_Arraw)");
		scoreBoard2PArrow = GameObject.Find("ScoreBoard2P/Position/Score Panel/Window/Sprite (Red_Arraw)");
		scrollList1P = GameObject.Find("ScoreBoard1P/Position/Score Panel/ScrollList");
		scrollList2P = GameObject.Find("ScoreBoard2P/Position/Score Panel/ScrollList");
		if(scrollList1P != null) {
			scrollListDraggable1P = scrollList1P.GetComponent<UIDraggablePanel>();
			prePosition1P = scrollList1P.transform.localPosition;
		}
		if(scrollList2P != null) {
			scrollListDraggable2P = scrollList2P.GetComponent<UIDraggablePanel>();
			prePosition2P = scrollList2P.transform.localPosition;
		}
		
		preDirection = Direction.Forward;
	}
	
	// Update is called once per frame
	void Update () {
		
		int frameNum = 0;
		
		bool isEnd = false;
		
		// スコアボードの場所補正
		if(gameScript != null) {
		
			// プレイヤー情報取得
			PlayerInfo playerInfo = gameScript.playersInfo[gameScript.currentPlayerIndex] as PlayerInfo;
			if(playerInfo == null) {
				return;
			}
			
			// Clamped to the last frame index, so a current frame past the end still picks a valid
			// column.
			frameNum = Mathf.Min(playerInfo.score.currentFrame, playerInfo.score.lastFrameNumber - 1);
			
			// Looks two frames ahead, clamped to the last frame; if that frame is marked final the
			// list gets the extra end offset below.
			if(playerInfo.score.framesScore[Mathf.Min(playerInfo.score.currentFrame + 2, playerInfo.score.lastFrameNumber - 1)].final) {
				isEnd = true;
			}
		}
		
		// 表示切り替え状態
		UITweener uiTweener = scoreBoard1P.GetComponent<UITweener>();
		
		// スコアボードのでリスト表示位置
		if(scrollListDraggable1P != null && uiTweener != null) {
		
			// Realignment runs only on the frame the tween's direction changes, not on every
			// frame.
			if(uiTweener.direction != preDirection) {
			
				if(uiTweener.direction == Direction.Reverse) {
					// 表示位置合わせ
					int hideFrame = Mathf.Max(frameNum - 2, 0);
					// Keeps two frames visible before the current one. For example, frame 5 gives
					// hideFrame 3 and an offset of 270; if the game is ending it becomes 311.5.
					float scrollPosx = hideFrame * 90;
					
					if(isEnd) {
						scrollPosx += 41.5f;
					}
					
					UIPanel panel = scrollListDraggable1P.GetComponent<UIPanel>();
					
					// Moving the panel left by the offset and the clip centre right by the same
					// amount keeps the clipped window in place while the list content slides.
					scrollListDraggable1P.transform.localPosition = new Vector3(-scrollPosx, 0, 0);
				
					if(panel) {
						panel.clipRange = new Vector4(scrollPosx, panel.clipRange.y, panel.clipRange.z, panel.clipRange.w);
					}
				}
				
				preDirection = uiTweener.direction;
			}
			
			// リストの表示切り替え
			if(uiTweener.tweenFactor >= 1.0f) {
				scrollList1P.SetActive(false);
				scrollList2P.SetActive(false);
			}
			else {
				scrollList1P.SetActive(true);
				scrollList2P.SetActive(true);
			}
		}
	}


	// Update後実行してくれるらしい。。。
	void LateUpdate() {
	
		if(scrollListDraggable1P != null && scrollListDraggable2P != null) {
			// 1p側の移動量
			float move1P = (prePosition1P - scrollList1P.transform.localPosition).sqrMagnitude;
			float move2P = (prePosition2P - scrollList2P.transform.localPosition).sqrMagnitude;
			
			// The list that moved more leads and the other is snapped to it. A tie goes to 1P, and
			// if neither moved nothing happens. For example, 1P dragged by 2 units and 2P still
			// means 2P is reset and moved by the gap between them.
			if(move1P != 0.0f && move1P >= move2P) {
				scrollListDraggable2P.ResetPosition();
				scrollListDraggable2P.MoveRelative(scrollList1P.transform.localPosition - scrollList2P.transform.localPosition);
			}
			else if(move2P != 0.0f && move2P > move1P) {
				scrollListDraggable1P.ResetPosition();
				scrollListDraggable1P.MoveRelative(scrollList2P.transform.localPosition - scrollList1P.transform.localPosition);
			}

			// Saving positions after the sync means the follower's forced move is not counted as a
			// drag on the next frame.
			prePosition1P = scrollList1P.transform.localPosition;
			prePosition2P = scrollList2P.transform.localPosition;
		}
	}
	
	
	// ScoreBorad表示
	public void ShowScoreBoard() {
		// Both boards must have been found, otherwise neither is changed.
		if(scoreBoard1P == null || scoreBoard2P == null) {
			return;
		}
		
		scoreBoard1P.SetActive(true);
		scoreBoard2P.SetActive(true);
	}
	
	// ScoreBorad非表示
	public void HideScoreBoard() {
		if(scoreBoard1P == null || scoreBoard2P == null) {
			return;
		}
		
		scoreBoard1P.SetActive(false);
		scoreBoard2P.SetActive(false);
	}
	
	// ScoreBoard元スコアボード(表)を表示状態に戻る
	public void ReverseScoreBoard() {
		// Needs the 1P board for the tween state and both arrows for their button tweens.
		if(scoreBoard1P == null || scoreBoard1PArrow == null || scoreBoard2PArrow == null) {
			return;
		}
		
		UITweener uiTweener = scoreBoard1P.GetComponent<UITweener>();
		
		// 閉じた状態だったら開く動作を実行する
		if(uiTweener != null && uiTweener.direction == Direction.Reverse) {
			UIButtonTween[] scoreBoard1PTweener = scoreBoard1PArrow.GetComponents<UIButtonTween>();
			foreach(UIButtonTween tween in scoreBoard1PTweener) {
				tween.Play(true);
			}
			
			UIButtonTween[] scoreBoard2PTweener = scoreBoard2PArrow.GetComponents<UIButtonTween>();
			foreach(UIButtonTween tween in scoreBoard2PTweener) {
				tween.Play(true);
			}
		}
	}
}
