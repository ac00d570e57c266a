/*
 * Keeps one bowler's per-game state and computes the bowling score. PlayerInfo links a player
 * model, its ball and an InputThrowScript. SetPlayer has to run before SetBall, SetInputThrow and
 * AutoThrowSetting, because they read playerObject and playerScript. ballInfo has to be filled
 * before SetBall and SetInputThrow read it. AutoThrowSetting fills in the throw values for a
 * computer-controlled throw, moves the player and starts the auto throw. Score keeps a FrameScore
 * per frame: AddPoint records a throw, rebuilds every total from scratch and then moves the throw
 * index on, and Next moves to the following frame once the current one is finished.
 */
using UnityEngine;

public class PlayerInfo
{
    public enum State
    {
        Wait,
        AutoThrow,
        InputThrow,
        Input2Throw,
        PlayerThrowAnimation,
        Throw,
        Replay,
        ThrowEnd,
        ThrowReaction,
        ThrowReactionEnd,
        Finish,
        GameOver,
    }

    public State state					= State.Wait;
	public Score score					= null;
	public GameObject ballObject		= null;
	public GameObject playerObject		= null;
	public PlayerScript playerScript	= null;
	public InputThrowScript inputThrow	= null;
	/// <summary>
	/// Passed to InputThrowScript.Setting in SetInputThrow, so it has to be set before that call
	/// for the change to reach the input script.
	/// </summary>
	public bool autoControl				= true;
	/// <summary>
	/// Selects the high-power branches of AutoThrowSetting in place of the randomised normal throw.
	/// </summary>
	public bool angerFlag				= false;
	/// <summary>
	/// In the normal auto-throw branch this replaces the character's love stat with a fixed 0.5.
	/// </summary>
	public bool enemyFlag				= false;

    /// <summary>
    /// Read by SetBall (passed to Setup), by SetInputThrow (textureName) and by AutoThrowSetting
    /// (massValue), so it must be assigned before any of them runs.
    /// </summary>
    public BallScript.Info ballInfo;

	/// <summary>
	/// Every player starts with a fresh Score, in Wait, with automatic control on; the field
	/// initializers are simply applied again here.
	/// </summary>
	public PlayerInfo()
	{
        score				= new Score();
        state				= State.Wait;
		ballObject			= null;
		playerObject		= null;
		inputThrow			= null;
		playerScript		= null;
		autoControl			= true;
		angerFlag			= false;
		enemyFlag			= false;
	}

	/// <summary>
	/// Stores the ball, hides it and hands it to BallScript.Setup with the player's parent
	/// transform and a finger bone as the spawn point. A null object leaves everything unchanged;
	/// an object without BallScript is still stored but never set up.
	/// </summary>
	public void SetBall( GameObject targetObject )
	{
		if( targetObject == null )
			return;

		ballObject			= targetObject;
		var script			= ballObject.GetComponent<BallScript>();

		if( script == null )
			return;

        Transform respawnPoint  = null;

		// プレイヤーの中指の位置で調整
		if( playerObject != null )
		{
			// The true argument includes inactive children, which matters because SetPlayer
			// deactivates the player object before this search runs.
			var trans			= playerObject.GetComponentsInChildren<Transform>(true);

			foreach( Transform tr in trans )
			{
				// The first transform with exactly this name wins; if none matches, respawnPoint
				// stays null and Setup receives null.
				if( tr.name == "Skl_yubi_R" )
				{
					respawnPoint    = tr;
                    break;
				}
			}
		}

        ballObject.SetActive( false );

        // ボールを指に持たせる
        script.Setup( playerObject.transform.parent, respawnPoint, ballInfo );
	}

	public void SetPlayer( GameObject targetObject )
	{
		if( targetObject == null )
			return;

		// Deactivates the player and places it at local (0, 0, 1) relative to its parent, while
		// the 180° turn about Y is set in world space through rotation.
		playerObject		= targetObject;
		playerObject.SetActive( false );
		playerObject.transform.localPosition = new Vector3( 0.0f, 0.0f, 1.0f );
		playerObject.transform.rotation = Quaternion.Euler( 0.0f, 180.0f, 0.0f );

		// May be null if the object has no PlayerScript; SetInputThrow then skips its tuning, and
		// AutoThrowSetting calls methods on it directly.
		playerScript		= playerObject.GetComponent<PlayerScript>();
	}

	/// <summary>
	/// Configures the throw input with the ball texture and the control mode, then copies the
	/// player's sound effects and slows both gauges by the character's technique stat. A null
	/// script leaves the previous one in place.
	/// </summary>
	public void SetInputThrow( InputThrowScript targetScript )
	{
		if( targetScript == null )
			return;

		inputThrow			= targetScript;

		inputThrow.Setting( ballInfo.textureName, autoControl );

		if( playerScript != null )
		{
			inputThrow.power01SFX				= playerScript.power01SFX;
			inputThrow.power02SFX				= playerScript.power02SFX;

			// ゲージ速度調整
			inputThrow.powerGaugeSpeed			*= Mathf.Lerp( 1.0f, 0.5f, ( playerScript.charactorInfo.technique / (float)ConstantValues.StatusMaxValue ) );
			// Mathf.Lerp clamps its factor to 0..1, so technique 0 keeps the gauge speed, a maxed
			// stat halves it, and half the maximum gives 0.75 of it. Because the speed is
			// multiplied in place, calling this again on the same script scales the speed again.
			inputThrow.spinGaugeSpeed			*= Mathf.Lerp( 1.0f, 0.5f, ( playerScript.charactorInfo.technique / (float)ConstantValues.StatusMaxValue ) );
		}
	}

	/// <summary>
	/// Fills powerValue, accuracyValue and throwDirection on inputThrow for a computer throw, then
	/// moves the player to a lane x position. Both inputThrow and playerScript must already be set.
	/// Anger mode on the first throw depends on ball mass, later anger throws are fixed, and
	/// otherwise the values are random per character and pulled toward perfect by love.
	/// </summary>
	public void AutoThrowSetting( PinsScript pinsScript, bool firstThrow )
	{
		// Each branch sends this x to PositionMove; only the first-throw anger branches for the
		// lightest and heaviest balls overwrite it first.
		Vector3 pocketPosition	= pinsScript.GetTargetPocketPosition( true );

		// 怒りモードの初投は、ハイパワー
		if( angerFlag && firstThrow )
		{
			// １０ポンド未満なら、ハイパワー＆センターから（ノーガーター確定）
			if( ballInfo.massValue < 5.0f )
			{
				inputThrow.powerValue	= 1.0f;
				inputThrow.accuracyValue= 1.0f;
				inputThrow.throwDirection = 0.0f;

				// 少しだけポケットにそらす
				pocketPosition.x = -0.1f;
			}
			// １２ポンド未満ならハイパワー＆ポケット気味に
			else if( ballInfo.massValue < 6.0f )
			{
				// Middle mass band: full power straight along the lane, but the player stays on
				// the pocket x from pinsScript.
				inputThrow.powerValue	= 1.0f;
				inputThrow.accuracyValue= -0.0f;
				inputThrow.throwDirection = 0.0f;
			}
			// １２ポンド以上なら、狙いすましにいく
			else
			{
				inputThrow.powerValue	= 1.0f;
				inputThrow.accuracyValue= -0.0f;
				// Heaviest band: full power, but the throw is angled by -0.225 and starts from a
				// fixed x of -0.53 instead of the pocket position.
				inputThrow.throwDirection = -0.225f;
				pocketPosition.x = -0.53f;
			}

			playerScript.PositionMove( pocketPosition.x );
		}
		// 怒りモード
		else if( angerFlag )
		{
			// Anger throws after the first use fixed values with no randomness and stand on the
			// pocket position.
			inputThrow.powerValue			= 0.979f;
			inputThrow.accuracyValue		= 0.0f;
			inputThrow.throwDirection		= 0.0f;

			playerScript.PositionMove( pocketPosition.x );
		}
		// 通常時
		else
		{
			// Normalised to 0..1 through StatusMaxValue; it is later used as the Lerp factor
			// toward a perfect throw.
			float love				= playerScript.charactorInfo.love / (float)ConstantValues.StatusMaxValue;

			if( enemyFlag )
			{
				love				= 0.5f;
			}

            // An index outside 0–3 sets no new values, so power and accuracy keep whatever the
            // script already held before the love blend.
            switch( playerScript.charactorIndex )
            {
                case  0:    // 出井
                    inputThrow.powerValue   = Mathf.Lerp( 0.9f, 1.0f, Random.value );
                    // The range works out as (r·0.7 − 0.375)·0.5, which spans −0.1875 to 0.1625,
                    // so it leans slightly to the negative side.
                    inputThrow.accuracyValue = Random.value * 0.7f - ( 0.75f * 0.5f );
                    inputThrow.accuracyValue *= 0.5f;
                    break;

                case  1:    // リナ
                    inputThrow.powerValue   = Mathf.Lerp( 0.93f, 1.0f, Random.value );
                    // The range works out as (r − 0.5)·0.5, which spans −0.25 to 0.25, the widest
                    // spread of the four.
                    inputThrow.accuracyValue = Random.value * 1.0f - ( 1.0f * 0.5f );
                    inputThrow.accuracyValue *= 0.5f;
                    break;

                case  2:    // セリナ
                    inputThrow.powerValue   = Mathf.Lerp( 0.86f, 1.0f, Random.value );
                    // The range works out as (r·0.5 − 0.25)·0.5, which spans −0.125 to 0.125.
                    inputThrow.accuracyValue = Random.value * 0.5f - ( 0.5f * 0.5f );
                    inputThrow.accuracyValue *= 0.5f;
                    break;

                case  3:    // 晶
                    inputThrow.powerValue   = Mathf.Lerp( 0.93f, 1.0f, Random.value );
                    inputThrow.accuracyValue = Random.value * 0.5f - ( 0.5f * 0.5f );
                    inputThrow.accuracyValue *= 0.5f;
                    break;
            }

			// 愛で、少しカンストに近づく
			inputThrow.powerValue			= Mathf.Lerp( inputThrow.powerValue, 1.0f, love );
			// For example, power 0.9 and accuracy 0.2 with love 0.5 (also the enemy value) become
			// 0.95 and 0.1, halving the gap to a perfect throw.
			inputThrow.accuracyValue		= Mathf.Lerp( inputThrow.accuracyValue, 0.0f, love );

			inputThrow.throwDirection		= 0.0f;

			playerScript.PositionMove( pocketPosition.x );
		}

		// 調整
		if( inputThrow.powerValue >= ConstantValues.Input.PowerMaxTolerance )
			inputThrow.powerValue			= 1.0f;
		// Like the power snap just above, accuracy within SpinMaxTolerance of zero is forced to
		// exactly 0. This also turns the −0.0 of the anger branches into plain 0.
		if( Mathf.Abs( inputThrow.accuracyValue ) <= ConstantValues.Input.SpinMaxTolerance )
			inputThrow.accuracyValue		= 0.0f;
		// Set last, after every value is in place, so InputThrowScript starts the automatic throw
		// with the finished parameters.
		inputThrow.state                    = InputThrowScript.State.AutoStart;
	}
}

/// <summary>
/// Running bowling score made of one FrameScore per frame. All totals are rebuilt by UpdateTotal
/// after every throw, and currentFrame is advanced only by Next.
/// </summary>
public class Score
{
	/// <summary>
	/// Zero-based frame index. Next can push it to lastFrameNumber, one past the last played frame,
	/// so most accessors first compare it with frameNumber.
	/// </summary>
	public int currentFrame					= 0;	// 現在のフレーム
	public int totalPoint					= 0;
	public int totalPinkPins				= 0;
	public int totalGoldPins				= 0;
	public int totalSparePins				= 0;
	public int totalStrikePins				= 0;
	public int totalSplitPins				= 0;
	/// <summary>
	/// Bonus chain value: +2 for each strike, reset to 1 after a spare and to 0 after an open
	/// frame.
	/// </summary>
	public int currentPinkPins				= 0;
	public bool endScore					= false;

	/// <summary>
	/// Length of framesScore. lastFrameNumber can be lowered by SetLastFrameNumber so that the game
	/// ends earlier than the array allows.
	/// </summary>
	public int frameNumber                  = ConstantValues.MaxFrameNumber;
	public int lastFrameNumber				= ConstantValues.MaxFrameNumber;
	public FrameScore[] framesScore			= null;

    /// <summary>
    /// Gates every increment of the global star reward counters made in UpdateTotal.
    /// </summary>
    public bool useReward                   = false;

	/// <summary>
	/// These flags make each milestone counter rise once per Score, since UpdateTotal reruns after
	/// every throw and the totals stay above each threshold.
	/// </summary>
	bool over100Flag						= false;
	bool over150Flag						= false;
	bool over200Flag						= false;
	bool over250Flag						= false;
	bool over300Flag						= false;

    public enum NamedPins
    {
        None,
        BabySplit,
        Sleeper,
        DimeStore,
        ChristmasTree,
        BigFour,
        Cincinnati,
        BigFive,
        Lily,
        GrandmasTeeth,
        Trapezoid,
        SnakeEye,
    }

	/// <summary>
	/// Builds the frame array and marks only the last frame as final. If MaxFrameNumber is not
	/// positive, framesScore stays null.
	/// </summary>
	public Score()
	{
		currentFrame			= 0;
	    totalPoint				= 0;
	    totalPinkPins			= 0;
	    totalGoldPins			= 0;
	    currentPinkPins			= 0;
	    totalSparePins			= 0;
	    totalStrikePins			= 0;
	    totalSplitPins			= 0;
	    endScore				= false;
        useReward               = false;

		// フラグ
		over100Flag				= false;
		over150Flag				= false;
		over200Flag				= false;
		over250Flag				= false;
		over300Flag				= false;

	    frameNumber				= ConstantValues.MaxFrameNumber;
	    lastFrameNumber			= frameNumber;

		if( frameNumber > 0 )
		{
			framesScore				= new FrameScore[frameNumber];

			for( int i = 0; i < frameNumber; i++ )
			{
				framesScore[i]	= new FrameScore();

				// 最終フレームのトリガー
				if( i + 1 == frameNumber )
				{
					framesScore[i].final	= true;
				}
			}
		}
	}

	/// <summary>
	/// Shortens the game. For example, number 5 with lastFrameEnable true makes index 4 use the
	/// final-frame rules, and Next ends the game after it. A number larger than frameNumber is
	/// clamped, and every other final flag is cleared.
	/// </summary>
	public void SetLastFrameNumber( int number, bool lastFrameEnable )
	{
		if( number > frameNumber )
			number					= frameNumber;

	    lastFrameNumber             = number;

		for( int i = 0; i < frameNumber; i++ )
		{
			framesScore[i].final	= false;
		}
		framesScore[ lastFrameNumber - 1 ].final	= lastFrameEnable;
	}

    /// <summary>
    /// Past the last frame this reports false, so nothing counts as a first throw once the game is
    /// over.
    /// </summary>
    public bool IsFirstThrowed()
    {
        if( currentFrame >= frameNumber )
            return false;
        else
            return framesScore[currentFrame].IsFirstThrowed();
    }
    /// <summary>
    /// Past the last frame this reports true, so a finished game reads as already thrown.
    /// </summary>
    public bool IsThrowed()
    {
        if( currentFrame >= frameNumber )
            return true;
        else
            return framesScore[currentFrame].throwed;
    }
    /// <summary>
    /// Reads the split flag of the latest recorded throw, using count − 1 and one less again while
    /// the frame is unfinished; a negative index gives false.
    /// </summary>
    public bool IsSplited()
    {
        if( currentFrame >= frameNumber )
            return false;

        int last = framesScore[currentFrame].count - 1;
        if( !framesScore[currentFrame].throwed )
            last--;

        if( last < 0 )
            return false;
        else
            return framesScore[currentFrame].split[last];
    }

    public NamedPins GetNamedFallFlag()
    {
        return GetNamedFallFlag( currentFrame, 0 );
    }

    /// <summary>
    /// Names the leave of one throw. A frame past the array or a negative throw index gives None,
    /// which lets callers pass k − 1 for the first throw safely.
    /// </summary>
    public NamedPins GetNamedFallFlag( int index, int throwCount )
    {
        NamedPins info = NamedPins.None;

        if( index >= frameNumber )
            return info;

        if( throwCount < 0 )
            return info;

        // Inverts fallPin and keeps the low ten bits, so the set bits are the ones that were clear
        // in fallPin. Only exact matches with the listed values are named; any other pattern,
        // including 0, gives None.
        int fallFlag = ( ~framesScore[index].fallPin[throwCount] ) & 1023;
        if( fallFlag == 17 || fallFlag == 130 || fallFlag == 260 )
        {
            // スリーパー１〜３
            info = NamedPins.Sleeper;
        }
        else if( fallFlag == 516 || fallFlag == 66 || fallFlag == 24 || fallFlag == 48 || fallFlag == 192 || fallFlag == 384 || fallFlag == 768 )
        {
            // ベイビースプリット
            info = NamedPins.BabySplit;
        }
        else if( fallFlag == 616 )
        {
            // ビッグフォー
            info = NamedPins.BigFour;
        }
        else if( fallFlag == 872 || fallFlag == 744 || fallFlag == 618 || fallFlag == 620 )
        {
            // ビッグファイブ
            info = NamedPins.BigFive;
        }
        else if( fallFlag == 578 || fallFlag == 580 )
        {
            // クリスマスツリー
            info = NamedPins.ChristmasTree;
        }
        else if( fallFlag == 576 )
        {
            // スネークアイ
            info = NamedPins.SnakeEye;
        }
        else if( fallFlag == 704 || fallFlag == 832 )
        {
            // グランマズティース
            info = NamedPins.GrandmasTeeth;
        }
        else if( fallFlag == 592 )
        {
            // リリー
            info = NamedPins.Lily;
        }
        else if( fallFlag == 40 || fallFlag == 320 || fallFlag == 640 )
        {
            // シンシナティ
            info = NamedPins.Cincinnati;
        }
        else if( fallFlag == 80 || fallFlag == 528 )
        {
            // ダイムストア
            info = NamedPins.DimeStore;
        }
        else if( fallFlag == 582 )
        {
            // トラペゾイド
            info = NamedPins.Trapezoid;
        }

        return info;
    }

    /// <summary>
    /// Turns the named leave into bonus points, and None adds 0. UpdateTotal sums these into
    /// totalSplitPins only when the leave was later converted into a spare.
    /// </summary>
    public int GetNamedPoint( int index, int throwCount )
    {
        int point = 0;
        var info= GetNamedFallFlag( index, throwCount );

        switch( info )
        {
            case    NamedPins.BabySplit:
                point += 200;
                break;
            case    NamedPins.Sleeper:
                point += 300;
                break;
            case    NamedPins.DimeStore:
                point += 300;
                break;
            case    NamedPins.ChristmasTree:
                point += 400;
                break;
            case    NamedPins.BigFour:
                point += 500;
                break;
            case    NamedPins.Cincinnati:
                point += 600;
                break;
            case    NamedPins.BigFive:
                point += 700;
                break;
            case    NamedPins.Lily:
                point += 700;
                break;
            case    NamedPins.GrandmasTeeth:
                point += 700;
                break;
            case    NamedPins.Trapezoid:
                point += 800;
                break;
            case    NamedPins.SnakeEye:
                point += 800;
                break;
        }

        return point;
    }

	/// <summary>
	/// Recomputes every total from frame 0 through currentFrame on each call, so it must run while
	/// count still indexes the throw just recorded.
	/// </summary>
	private void UpdateTotal()
	{
		// 0からリセットして積み上げなおす
		totalPoint			= 0;
		totalPinkPins		= 0;
		totalGoldPins		= 0;
		totalSparePins		= 0;
		totalStrikePins		= 0;
        totalSplitPins      = 0;
		currentPinkPins		= 0;

		// TURKEY用フラグ
		bool doubleFlag		= false;

		for( var i = 0; i <= currentFrame; ++i )
		{
			if( i >= frameNumber )
				continue;

			// ストライク・スペアの加算点取得
			int tempNextOne		= -1;
			// The next one and two ball counts after frame i, gathered across later frames up to
			// currentFrame, where −1 means not thrown yet. For example, a strike followed by a
			// frame of 7 then 2 gives one = 7 and two = 2.
			int tempNextTwo		= -1;
		    for( var k = i + 1; k <= currentFrame; ++k )
		    {
			    if( k >= frameNumber )
				    continue;

		        // The limit is inclusive of count, because for the current frame count is the
		        // index of the latest throw.
		        for( var j = 0; j <= framesScore[k].count; ++j )
		        {
		            if( tempNextOne < 0 )
		            {
		                tempNextOne	= framesScore[k].fall[j];
		            }
		            else
		            {
		                tempNextTwo	= framesScore[k].fall[j];
		            }

		            if( tempNextTwo >= 0 )
		                break;
		        }

		        if( tempNextTwo >= 0 )
		            break;
		    }

			// 最後のフレーム以外なら
			bool addFlag			= false;
			if( !framesScore[i].final )
			{
				// ストライク
				if( framesScore[i].IsStrike() )
				{
					// 加算ポイントがあるなら
					if( tempNextTwo >= 0 && tempNextOne >= 0 )
					{
						// A strike's bonus is the next two balls and is added only once both
						// exist.
						totalPoint	+= tempNextTwo;
						totalPoint	+= tempNextOne;

						// 連取り
						if( !framesScore[i].fixedFlag && tempNextOne == 10 && tempNextTwo == 10 )
						{
                            if( useReward )
                            {
                                GlobalScript.Instance.starReward.counter.count[(int)StarRewardScript.Info.DoubleStrike]++;
                            }
							HelloMessage( "TURKEY" );
							doubleFlag		= true;
						}

						framesScore[i].fixedFlag	= true;

						// 通常フレーム以降は次のフレームになってから足す
						if( framesScore[i].throwed )
							addFlag			= true;
					}
					// ストライクが途切れていたら
					else if( tempNextTwo == -1 && tempNextOne >= 0 && !framesScore[i].fixedFlag && tempNextOne == 10 )
					{
                        // Reached when only one ball after this unresolved strike is known and it
                        // is a strike. ExtraStrike rises, DOUBLE is shown at most once per pass,
                        // and the later STRIKE message is silenced.
                        if( useReward )
                        {
                            GlobalScript.Instance.starReward.counter.count[(int)StarRewardScript.Info.ExtraStrike]++;
                        }
						if( !doubleFlag )
	                        HelloMessage( "DOUBLE" );
                        doubleFlag      = true;
					}
				}
				// スペア
				else if( framesScore[i].IsSpare() )
				{
					// 加算ポイントがあるなら
					if( tempNextOne >= 0 )
					{
						// A spare's bonus is the single next ball, so it is fixed as soon as any
						// later ball exists.
						totalPoint	+= tempNextOne;
						framesScore[i].fixedFlag	= true;

						// 通常フレーム以降は次のフレームになってから足す
						if( framesScore[i].throwed )
							addFlag			= true;
					}
				}
				else
				{
					// 通常フレーム以降は次のフレームになってから足す
					if( framesScore[i].throwed )
						addFlag			= true;
				}
			}
			else
			{
			    // 通常フレーム以降は次のフレームになってから足す
                if( framesScore[i].throwed )
                    addFlag         = true;
			}

			// どっちかだけなら加算
			if( addFlag )
			{
				// The frame's own pins are summed over fall[0..count] and added on top of any
				// bonus. framePoint stores the running total. For example, a strike and then 7, 2
				// gives 19 for the first frame and 28 for the second.
				framesScore[i].frameFall		= 0;
				for( int k = 0; k <= framesScore[i].count; k++ )
				{
					framesScore[i].frameFall += framesScore[i].fall[ k ];
				}
				totalPoint						+= framesScore[i].frameFall;
				framesScore[i].framePoint		= totalPoint;
			}


			// ピンクピン数＆ネームドピン
			if( !framesScore[i].final )
			{
				if( framesScore[i].IsStrike() )
				{
					// For example, strike, strike, spare leaves this at 2, then 4, then 1.
					currentPinkPins		+= 2;
				}
				else if( framesScore[i].IsSpare() )
				{
					currentPinkPins		= 1;
				}
				else
				{
					currentPinkPins		= 0;
				}
				totalSparePins			+= ( framesScore[i].IsSpare() ? ConstantValues.Score.SparePoint : 0 );
				totalStrikePins			+= ( framesScore[i].IsStrike() ? ConstantValues.Score.StrikePoint : 0 );
                if( framesScore[i].IsSpare() )
                {
                    // The named bonus is judged on the first throw's leave, and only for frames
                    // that were converted into a spare.
                    totalSplitPins      += GetNamedPoint( i, 0 );
                }
			}
			else
			{
				// count is still the index of the latest throw here (AddPoint moves it on after
				// this), so the loop runs to it inclusive.
				int throwCount      = framesScore[i].count;

				for( int k = 0; k <= throwCount; k++ )
				{
				    if( framesScore[i].IsFinalStrike(k) )
				    {
					    currentPinkPins     += 2;
				    }
				    else if( framesScore[i].IsFinalSpare(k) )
				    {
					    currentPinkPins		= 1;
				    }
				    else
				    {
					    currentPinkPins		= 0;
				    }
				    totalSparePins			+= ( framesScore[i].IsFinalSpare(k) ? ConstantValues.Score.SparePoint : 0 );
				    totalStrikePins			+= ( framesScore[i].IsFinalStrike(k) ? ConstantValues.Score.StrikePoint : 0 );
                    if( framesScore[i].IsFinalSpare(k) )
                    {
                        // Uses the throw before the converting one; when k is 0, the −1 index
                        // makes GetNamedFallFlag return None, so nothing is added.
                        totalSplitPins      += GetNamedPoint( i, k - 1 );
                    }
                }
			}
			// Pink and gold pins are summed over every frame up to the current one on each pass.
			totalPinkPins						+= framesScore[i].fallPinkPins;
			totalGoldPins						+= framesScore[i].fallGoldPins;

			// くにゃくにゃメッセージ
			if( i == currentFrame )
			{
				// Messages are shown only for the frame being played, on each rebuild after a
				// throw.
				if( !framesScore[i].final )
				{
					// ストライク
					if( framesScore[i].IsStrike() )
					{
						// When the mission has oneShotOnly set and a nonzero fallPins, a strike on
						// a normal frame is announced as SPARE instead.
						var mission         = GlobalScript.Instance.matchInfo.missionInfo;

						// ミッションで１投必須スペア
						if( mission != null && mission.oneShotOnly && mission.fallPins != 0 )
						{
							HelloMessage( "SPARE" );
						}
						else if( !doubleFlag )
						{
						HelloMessage( "STRIKE" );
						}
					}
					// スペア
					if( framesScore[i].IsSpare() )
					{
						HelloMessage( "SPARE" );
					}
				}
				else
				{
					// In the final frame, count is the index of the latest throw. For example, at
					// count 2 the rolls 10, 3, 7 show SPARE and the rolls 4, 6, 10 show STRIKE.
					if( framesScore[i].count == 0 )
					{
						if( framesScore[i].fall[0] == 10 && !doubleFlag )
						{
							HelloMessage( "STRIKE" );
						}
					}
					else if( framesScore[i].count == 1 )
					{
						if( framesScore[i].fall[0] == 10 && framesScore[i].fall[1] == 10 )
						{
							if( !doubleFlag )
							{
								HelloMessage( "STRIKE" );
							}
						}
						else if( framesScore[i].fall[0] != 10 && framesScore[i].fall[0] + framesScore[i].fall[1] == 10 )
						{
							HelloMessage( "SPARE" );
						}
					}
					else if( framesScore[i].count == 2 )
					{
						if( framesScore[i].fall[0] == 10 && framesScore[i].fall[1] == 10 && framesScore[i].fall[2] == 10 )
						{
							if( !doubleFlag )
							{
								HelloMessage( "STRIKE" );
							}
						}
						else if( framesScore[i].fall[0] != 10 && framesScore[i].fall[0] + framesScore[i].fall[1] == 10 && framesScore[i].fall[2] == 10 )
						{
							if( !doubleFlag )
							{
								HelloMessage( "STRIKE" );
							}
						}
						else if( framesScore[i].fall[0] == 10 && framesScore[i].fall[1] != 10 && framesScore[i].fall[1] + framesScore[i].fall[2] == 10 )
						{
							HelloMessage( "SPARE" );
						}
					}
				}

				// ポイントマイルストーン
                if( totalPoint >= 100 && !over100Flag )
                {
                    // Milestones are checked only while processing the current frame, after its
                    // points have been added.
                    over100Flag			= true;                         // 100点超えたのでフラグTRUE
                    if( useReward )
                    {
                        GlobalScript.Instance.starReward.counter.count[(int)StarRewardScript.Info.Over100]++;
                    }
                }
                if( totalPoint >= 150 && !over150Flag )
                {
                    over150Flag			= true;                         // 150点超えたのでフラグTRUE
                    if( useReward )
                    {
                        GlobalScript.Instance.starReward.counter.count[(int)StarRewardScript.Info.Over150]++;
                    }
                }
                if( totalPoint >= 200 && !over200Flag )
                {
                    over200Flag			= true;                         // 200点超えたのでフラグTRUE
                    if( useReward )
                    {
                        GlobalScript.Instance.starReward.counter.count[(int)StarRewardScript.Info.Over200]++;
                    }
                }
                if( totalPoint >= 250 && !over250Flag )
                {
                    over250Flag			= true;                         // 250点超えたのでフラグTRUE
                    if( useReward )
                    {
                        GlobalScript.Instance.starReward.counter.count[(int)StarRewardScript.Info.Over250]++;
                    }
                }
                if( totalPoint >= 300 && !over300Flag )
                {
                    over300Flag			= true;                         // 300点超えたのでフラグTRUE
                    if( useReward )
                    {
                        GlobalScript.Instance.starReward.counter.count[(int)StarRewardScript.Info.NormalPerfect]++;
                    }
                }
			}
		}
	}

	/// <summary>
	/// Advances only after the current frame is finished. For example, with lastFrameNumber 10,
	/// finishing index 9 sets currentFrame to 10 and endScore to true.
	/// </summary>
	public void Next()
	{
		if( framesScore[ currentFrame ].throwed )
		{
			currentFrame++;

	        if(currentFrame >= lastFrameNumber)
	        {
	            currentFrame		= lastFrameNumber;
	            endScore			= true;
	        }
		}
	}

	/// <summary>
	/// The order matters: the frame records the throw, the totals are rebuilt while count still
	/// points at this throw, and only then does count move on, unless the frame just finished.
	/// </summary>
	public void AddPoint( int point, int pinkPins, int goldPins, int fallFlag, bool splitFlag, ref bool resetPins )
	{
		if( currentFrame >= frameNumber )
			return;

		framesScore[currentFrame].AddPoint( point, pinkPins, goldPins, fallFlag, splitFlag, ref resetPins );

		UpdateTotal();

		if( !framesScore[currentFrame].throwed )
		    framesScore[currentFrame].count++;
	}

	/// <summary>
	/// True past the end, or while the current frame's count is still 0, which holds before its
	/// first throw and after a frame that ended on its first throw.
	/// </summary>
	public bool IsFrameEnd()
	{
		if( currentFrame >= frameNumber )
			return true;

		if( framesScore[ currentFrame ].count == 0 )
			return true;

		return false;
	}

	/// <summary>
	/// Checks whether an alternating strike/spare game is still possible up to tempFrame. When
	/// frame 0 is a strike, standardFlag 1 makes frames with odd 1-based numbers need strikes and
	/// even ones spares; otherwise the roles swap. Unfinished spare frames and an unthrown final
	/// frame count as still possible.
	/// </summary>
	public bool IsNowDutchMan( int tempFrame )
	{
		// Once the game is past the last frame, the check falls back to the last frame index.
		if( currentFrame >= frameNumber )
			tempFrame				= frameNumber - 1;

        int standardFlag        = 1;
		if( !framesScore[0].IsStrike() )
			standardFlag            = 0;

        if( !framesScore[ tempFrame ].final )
		{
			// 初回ストライク基準で現在の状態を判断
			if( ( tempFrame + 1 ) % 2 == standardFlag )
			{
				if( !framesScore[ tempFrame ].IsStrike() )
				{
					return false;
				}
			}
			else
			{
				if( !framesScore[ tempFrame ].throwed )
					return true;
				if( !framesScore[ tempFrame ].IsSpare() )
					return false;
			}
		}
		else
		{
			// 初回ストライク基準で現在の状態を判断
			if( ( tempFrame + 1 ) % 2 == standardFlag )
			{
				// 基準がストライク
				if( !framesScore[ tempFrame ].IsFinalStrike( 0 ) )
				{
					if( framesScore[ tempFrame ].GetThrowCount() >= 1 )
						return false;
				}
				if( framesScore[ tempFrame ].IsFinalStrike( 1 ) )
				{
					if( framesScore[ tempFrame ].GetThrowCount() >= 2 )
						return false;
				}
				if( !framesScore[ tempFrame ].IsFinalSpare( 2 ) )
				{
					if( framesScore[ tempFrame ].GetThrowCount() >= 3 )
						return false;
				}
			}
			else
			{
				// 基準がスペア
				if( !framesScore[ tempFrame ].IsFinalSpare( 1 ) )
				{
					if( framesScore[ tempFrame ].GetThrowCount() >= 2 )
						return false;
				}
				if( !framesScore[ tempFrame ].IsFinalStrike( 2 ) )
				{
					if( framesScore[ tempFrame ].GetThrowCount() >= 3 )
						return false;
				}
			}

			if( !framesScore[ tempFrame ].throwed )
				return true;
		}

		return true;
	}

    /// <summary>
    /// Checks a completed game for strict strike/spare alternation, anchored on whether frame 0 was
    /// a strike. The final frame must finish the pattern with three balls. For example, ten frames
    /// starting with a strike end on odd index 9, which needs a spare followed by a strike.
    /// </summary>
    public bool IsDutchManGame()
    {
        bool standard           = false;
        if( framesScore[0].IsStrike() )
        {
            standard            = true;
        }

        for( int i = 0; i < frameNumber; ++i )
        {
            // 最終フレーム以外
            if( i != frameNumber - 1 )
            {
                if( standard )
                {
                    if( i % 2 == 0 )
                    {
                        if( framesScore[i].IsStrike() )
                            continue;
                    }
                    else
                    {
                        if( framesScore[i].IsSpare() )
                            continue;
                    }
                    return false;
                }
                else
                {
                    if( i % 2 == 0 )
                    {
                        if( framesScore[i].IsSpare() )
                            continue;
                    }
                    else
                    {
                        if( framesScore[i].IsStrike() )
                            continue;
                    }
                    return false;
                }
            }
            // 最終フレーム
            else
            {
                if( standard )
                {
                    if( i % 2 == 0 )
                    {
                        if( framesScore[i].fall[0] == 10 && framesScore[i].fall[1] != 10 && framesScore[i].fall[1] + framesScore[i].fall[2] == 10 )
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if( framesScore[i].fall[2] == 10 && framesScore[i].fall[0] != 10 && framesScore[i].fall[0] + framesScore[i].fall[1] == 10 )
                        {
                            continue;
                        }
                    }
                }
                else
                {
                    if( i % 2 == 0 )
                    {
                        if( framesScore[i].fall[0] != 10 && framesScore[i].fall[0] + framesScore[i].fall[1] == 10 && framesScore[i].fall[2] == 10 )
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if( framesScore[i].fall[0] == 10 && framesScore[i].fall[1] != 10 && framesScore[i].fall[1] + framesScore[i].fall[2] == 10 )
                        {
                            continue;
                        }
                    }
                }

                return false;
            }
        }

        return true;
    }

	/// <summary>
	/// Finds the GameObject named GameMatchUI on every call and forwards the text to it, doing
	/// nothing when the object or its GameMatchUI component is missing.
	/// </summary>
	void HelloMessage( string text )
	{
		var gameMatchUIObject	= GameObject.Find( "GameMatchUI" );

		GameMatchUI gameMatchUI		= null;
		if( gameMatchUIObject != null )
			gameMatchUI				= gameMatchUIObject.GetComponent<GameMatchUI>();
		if( gameMatchUI != null )
			gameMatchUI.HelloMessage( text );
	}
}
