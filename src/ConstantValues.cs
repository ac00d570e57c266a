/*
 * Gathers the game's tuning numbers, on-screen messages and identifiers as compile-time constants,
 * grouped into nested classes by subject such as pins, ball, player, camera, input, match, score,
 * screen, messages, timing, characters and ads. Other code reads them by full path, as
 * CamerasScript does with Screen.WipeCameraWidth for its inset size. Only FrameRate and
 * Charactor.GetName compute anything; the rest are const, so their values are copied into the code
 * that uses them when it is built.
 */
using UnityEngine;


/// <summary>
/// Nested classes named Camera, Input, Screen and Time hide the UnityEngine types of the same names
/// inside this class, so code placed here must write UnityEngine. in front of those engine types to
/// reach them.
/// </summary>
public class ConstantValues
{
	/// タイトル。
	public const string TitleText = "BOWL";

	/// バージョンの文字列
	public const string VersionText = "1.8.0";
	
	/// バージョンコード
	public const int VersionCode = 10;
	
	/// ゲームプログラムを保持するオブジェクトの名前。
	public const string TransferObjectName = "Transfer Objects";
	/// <summary>
	/// Concatenating the constants gives a slash-prefixed path, and GameObject.Find treats a
	/// leading slash as a search among root objects only.
	/// </summary>
	public const string TransferObjectTreeName = "/" + TransferObjectName;
	
	/// キャラクター総数。
	public const int CharactorNumber = 3;
	/// 扱える最大プレイヤー数。
	public const int MaxPlayerNumber = 2;
	
	/// ステージ数。
	public const int StageNumber = 4;
	
	/// 最高数のフレーム数。
	public const int MaxFrameNumber = 10;
	
	/// むかつき状態への移行タッチ数。
	public const int AngerTouchNumber = 1;
	
	/// ゲームの基本FPS。
	public const float BaseFrameRate = 1.0f / 60.0f;

	/// ステータスの値。パワー、スピード、スピン、マッスル。
	public const int StatusMaxValue = 1000;
	
	/// キャラクターのデフォルトIndex。
	public const int DefaultCharactorIndex = 1;
	
	// コインの最大所持数。
	public const int BuyLimitCoinValue = 10000;
	
	/// <summary>
	/// Dividing by BaseFrameRate, which is 1/60, multiplies by 60: FrameRate(2) returns 120 and
	/// FrameRate(0) returns 0.
	/// </summary>
	public static float FrameRate(int value)					{ return value / BaseFrameRate;	}
	
	/// ピンの値。
	public class Pin
	{
		/// ピンのスタンバイY座標。
		public const float StanbyPosY = -0.01984613f;
		/// ピン間の距離。
		public const float OKDistance = 0.0765f * 1.0f;
		/// ピンの当たり判定半径。
		public const float OKRadius = 0.95f * 1.0f;
		/// ボールとピンのぶつかったときのピンが倒れる速さ。
		public const float FallingVelocityInPins = 0.5f;
		/// ピンが倒れる速さ。
		public const float FallingVelocity = 0.1f;
		/// ピンが倒れる時間。ボールでの衝突以外の計算用。
		public const float FallingTime = 3.0f;
		/// ボールとぶつかったときのピンにかかる力。
		public const float BallImpactVelocity = 1.0f;
		/// ボールとぶつかったときのピンにかかるY方向の力。
		public const float BallImpactVelocityY = 3.0f;
		/// ボールとぶつかったときのピンにかかるXZ方向の力。
		public const float BallImpactVelocityXtoZ = 1.0f;
		/// ピン同士がぶつかったときのピンにかかる力。
		public const float PinImpactVelocity = 2.0f;
		/// ピン同士がぶつかったときのピンにかかるY方向の力。
		public const float PinImpactVelocityY = 1.0f;
		/// ピン同士がぶつかったときのピンにかかるXZ方向の力。
		public const float PinImpactVelocityXtoZ = 1.0f;
		/// ゴールドピン出現確率。
		public const float GoldAppearance = 0.01f;
		/// 大きい速さ。
		public const float BigVelocity = 3.0f;
		/// 小さい速さ。
		public const float SmallVelocity = 3.0f;
		/// ストライク判定用
		public const float StrikeSECheckTime = 0.3f;
		
		// ピンを吹っ飛ばす時の角速度。
		public const float MaxAngularVelocity = 20.0f;
		// Yのとき。
		public const float AngularVelocityYLimit = 1.0f;
		public const float HeadVelocity = 10.0f;
		public const float HeadPositionY = 0.32f;
	}

	/// ボールの値。
	public class Ball
	{
		/// 速度倍率。
		public const float SpeedRate = 1.0f;
		/// 一投ボールが作用動作に入ってからピン状態クリアするまでに掛かる時間。
		public const float GoaledWait = 3.0f;
		/// ミスの場合の終了待ち時間。
		public const float NoGoaledWait = 3.9f;
		/// 停止した判定の速度。
		public const float NearStopVelocitySqrt = 1.0f;
		/// 投げてからの残留時間。
		public const float ThrowMaxWait = 20.0f;
		/// 速さのパワー。距離の計算のショートカット処理的に扱ってよい値なんだ。
		public const float SpeedPower = 30.0f;
		/// スピンパワー。数値を低く。
		public const float SpinPower = 0.27f;
		/// ローリングパワー。
		public const float RollPower = 10.0f;
		/// ドライスピン。速さ＊
		public const float DrySpinMulVelocity = 2.0f;
		public const float DrySpinMulSpeed = 1.03f;
		// スピン減速率。
		public const float SpinStopRate = 0.99f;
		public const float TwinEffectRate = 67.0f;
		
		/// 大きいエフェクトが出る速さ。
		public const float BigEffectVelocity = 4.0f;
	}

	/// プレイヤーの値。
	public class Player
	{
		public const int BaseAnimationLayer = 5;
		/// 投げる動作はフェードアニメーションタイムありね。
		public const float ThrowAnimationFade = 0.1f;
		/// <summary>
		/// The touch and throw animations use the same 0.1 fade, but as separate constants each can
		/// be tuned alone.
		/// </summary>
		public const float TouchAnimationFade = 0.1f;
		/// ステップリミット値。
		public const float StepLimitValue = 0.55f;
		/// プレイヤーのスタンバイ座標。
		public const float StandbyPosZ = 3.8f;
		/// プレイヤーのボール配置X座標。
		public const float playerBallPosX = 0.2f;
		/// <summary>
		/// The numbered ball X values all equal playerBallPosX at 0.2, so changing one makes only
		/// that entry differ.
		/// </summary>
		public const float player0BallPosX = 0.2f;
		public const float player1BallPosX = 0.2f;
		public const float player2BallPosX = 0.2f;
	}

	/// カメラの値。
	public class Camera
	{
		public const float SplitPlayerPosZ = 1.5f;
		public const float MicrophoneTime = 0.5f;
		public const float GaugeFadeTime = 0.7f;
		public const float ThrowingFadeTime = 1.0f;
		/// FOVのデフォルト値。
		public const float BaseFOV = 29.0f;
		/// FOVの最大値。
		public const float MaxFOV = 80.0f;
	}
	
	/// 入力の値。
	public class Input
	{
		/// ホールドタイム。
		public const float HoldTime = 0.5f;
		/// ファストタップタイム。
		public const float FastTapTime = 0.5f;
		/// スワイプ移動量。
		public const float SwipeMove = 0.005f;
		/// パワーゲージを移動するスピード。
		public const float InputPowerGaugeSpeed = 2.0f;
		/// スピンゲージを移動するスピード。
		public const float InputSpinGaugeSpeed = 2.0f;
		/// 舞チケットで押される際のパワー調整ミス修正値。
		public const float PowerMaxTolerance = 0.98f;
		public const float SpinMaxTolerance = 0.02f;
		public const float TwinEffectValue = 0.08f;
	}
	
	/// 試合設定の値。
	public class Match
	{
		// 常時投球するデバッグタイムに読み込まれるカウント数。
		public const int DebugSetNumber = 10;
		// 常時投球するデバッグタイムに読み込まれるフレーム番号。
		public const int DebugStartFrameNumber = 0;
		// リプレイを自動で進める時間
		public const float ReplayAutoSkipTime = 5.0f;
		/// 投球してから次の投球状態に移るまでのディレイ秒数
		public const float ThrowedWaitTime = 0.5f;
		/// リアクション自動終了秒数。
		public const float ReactionAutoSkipTime = 5.0f;
	}
	
	/// 得点の値。
	public class Score
	{
		/// スペア得点。
		public const int SparePoint = 20;
		/// ストライク得点。
		public const int StrikePoint = 50;
		/// ゲームで使用するコイン。
		public const int GoldPinCoin = 1000;
	}
	
	/// 画面構成の値。
	public class Screen
	{
		/// 大きな画面時の小さなカメラの横幅。
		public const float WipeCameraWidth = 0.3f;
	}
	
	/// メッセージボックスの文言。
	public class MessageBox
	{
		// 終了したいときかい。
		public const string Exit = "ゲームを終了しますか？";

		// モードセレクトに帰りますか？
		public const string GoModeSelect = "Back to the mode select?";
		
		// チケットが足りないんだ。
		public const string TicketNotEnough = "チケットが足りません";
		
		// コインが足りないんだ。
		public const string CoinNotEnough = "コインが足りません";
		
		// でもコイン達し過ぎちゃってますよね。
		public const string CoinEnough = "コインは十分に所持しています\nコインを減らしてからご購入ください";

		// これ以上効果ありません！
		public const string EffectNoMore = "これ以上効果がありません";
		
		// ピンクピンでかわす？
		public const string UsePinkPin = "チケットを消費しますか？";
		
		// ツアー離脱？
		public const string ExitMatch = "ゲームを終わっても良いですか？";
		
		// ミッション離脱？
		public const string ExitMission = "ミッションを終わっても良いですか？\n（チケットはもどりません）";
		
		// 広告を見て終わるか？
		public const string ExitAdReward = "広告を見て終わる\n特典チケット {0}枚";
		
		// リザルト画面から。
		public const string ResultAdReward1 = "広告をみてポイント２倍と\nチケット特典を受け取る";
		/// <summary>
		/// Unlike ResultAdReward1, this variant offers only the ticket bonus, without the doubled
		/// points.
		/// </summary>
		public const string ResultAdReward2 = "広告をみて\nチケット特典を受け取る";
		
		// アドが用意できねえ。
		public const string AdNotReady = "広告を表示することができません";
		
		// アド達成。
		public const string AdFinished1 = "特典としてチケットを{0}枚受け取りました\nゲームを終わります";
		/// <summary>
		/// AdFinished1 to 3 and ExitAdReward contain a {0} composite-format slot, so they need one
		/// argument, a ticket count, before display; if left unformatted, the braces appear as
		/// text.
		/// </summary>
		public const string AdFinished2 = "ポイント２倍と\nチケット特典を{0}枚受け取りました";
		public const string AdFinished3 = "特典としてチケットを{0}枚受け取りました";
		
		// スキップされちった。
		public const string AdSkipped = "広告がスキップされました";
		
		// ゲットならず。
		public const string AdFailed = "広告を正しく表示出来ませんでした";
		
		// もうもらったよね？
		public const string AdAlreadyReward = "特典は受け取り済みです";

		// チケットを消費できないんだ。
		public const string NotEnoughPinkPin = "チケットが足りません";
		
		// 商品再見つからん。
		public const string NotSelling = "この商品は現在販売されていません";
		
		// 商品買えんのです。
		public const string CantBuy = "商品を購入できませんでした";
		
		// 商品購入済み。
		public const string AlreadyBuy = "この商品を購入済みです";
		
		// ストア接続エラー。
		public const string StoreError = "ストアに接続できませんでした";
		
		// 接続時に間をおきたい。
		public const string AfterConnect = "時間をおいて再度お試しください";
		
		// 通貨単位。
		public const string CurrencyUnit = "円";
		
		// 購入しますか？
		public const string BuyConfirm = "で商品を購入しますか？";
		/// <summary>
		/// BuyConfirm above begins mid-sentence and reads correctly only after other text such as a
		/// price with CurrencyUnit, whereas this message and the next two are complete on their
		/// own.
		/// </summary>
		public const string BuyConfirm2 = "この商品はゲーム通貨ではなく実際の通貨\nを使用します。本当に購入しますか？";
		/// <summary>
		/// The 5000-coin figure exists only inside this text and is not linked to BuyLimitCoinValue
		/// or any other constant here.
		/// </summary>
		public const string BuyConfirm3 = "1時間がんばれば 5000コインは貯まると\n思いますが、本当に購入しますか？";
		public const string BuyConfirm4 = "このアカウントで1度しか購入できません。\n再度購入はできませんがよろしいですか？";
		
		// 初期化が出来ていない。
		public const string StoreInitFailed = "ストアを利用することができませんでした。\nアプリを再起動し、再度お試しください";

		// ストアを使ってる気持ち。
		public const string NowBuying = "ストア処理中です。\n時間をおいて再度お試しください";
		
		// 使ったら中身出ません。
		public const string ItemEnough = "このアイテムは十分に所持しています\nアイテムを使用してからご購入ください";
		
		// Google+ に signin してくれないと使わせない。
		public const string NeedSignin = "g+ に Sign in する必要があります！";
		
		// クラウドアクセス中。
		public const string AccessingCloud = "クラウドに接続中です\nこの処理には数分かかる場合がございます";
		
		// クラウドセーブした。
		public const string SavedCloud = "クラウドに保存されました";
		
		// クラウドセーブ失敗。
		public const string SavedFailedCloud = "クラウドへの保存に失敗しました";
		
		// クラウドからの復元した。
		public const string RestoredCloud = "クラウドから復元しました\nタイトル画面に戻ります";
		
		// クラウドからの復元に失敗した。
		public const string RestoredFailedCloud = "クラウドからの復元に失敗しました";
		
		// もうちょっと頑張ってクラウド吐き続けている。
		public const string CloudBussy = "クラウドに接続中です、しばらくお待ちください";
		
		// 進行中のデータをクラウドのデータと置き換えて良いか。
		public const string RestoredCloudConfirm = "現在進行中のデータを\nクラウドにあるデータと置き換えます。\n本当によろしいですか？";
		
		// 進行中のデータをクラウドに送信して良いか。
		public const string BackupCloudConfirm = "現在進行中のデータを\nクラウドに送信します。\n本当によろしいですか？";
		
		// SSN投稿に失敗。
		public const string SsnFailed = "投稿に失敗しました";
	}
	
	/// ロゴの値。
	public class Logo
	{
		/// <summary>
		/// Logo and Menu each define their own FadeTime of 0.4, so editing one leaves the other
		/// unchanged.
		/// </summary>
		public const float SplashTime = 2.88f;
		public const float FadeTime = 0.4f;
	}

	/// リプレイの値。
	public class Replay
	{
		/// リプレイの速度。
		public const float ReplaySpeed = 0.5f;
	}
	
	/// メニューの値。
	public class Menu
	{
		public const float FadeTime = 0.4f;
		public const float StayTime = 0.4f;
		public const float TitleFadeTime = 2.0f;
	}

	/// 時間に関する値。
	public class Time
	{
		/// 最大デルタタイム。
		public const float NormalMaximumDeltaTime = 1.0f / (60.0f / 20.0f);
		/// <summary>
		/// The normal limit caps a frame at 1/(60/20) = 1/3 second, about 20 frames at 60 fps; the
		/// action limit caps it at 1/(60/2) = 1/30 second, two such frames.
		/// </summary>
		public const float ActionMaximumDeltaTime = 1.0f / (60.0f / 2.0f);
	}
	
	/// キャラクターの名前。
	public class Charactor
	{
		/// キャラクター名取得。　 
		public static string GetName(int charactorIndex)
		{
			// Cases 0 to 2 cover the CharactorNumber of 3, and DefaultCharactorIndex 1 falls among
			// them.
			switch (charactorIndex) {
			
			case 0:
				return "まい";
				
			case 1:
				return "みき";
				
			case 2:
				return "くるみ";
			}
			
			// Any other index, whether negative or too large, falls through to an empty name
			// instead of throwing.
			return string.Empty;
		}
	}
	
	/// 広告情報の値。
	public class AdInfo
	{
		// 公式ユニティーページで広告枠で作成したID。
		public const string UnityAdAndroidId = "YOUR_UNITY_ADS_ANDROID_GAME_ID";
		public const string UnityAdIosId = "YOUR_UNITY_ADS_IOS_GAME_ID";
		// 報酬付き広告の配置ID。
		public const string UnityAdRewardId = "rewardedVideo";
	}
}
