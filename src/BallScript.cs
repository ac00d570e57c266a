/*
 * Drives one thrown bowling ball, from being held in the hand to reporting whether the throw has
 * finished. Setup loads the ball's look and mass and calls Reset, which parks the ball kinematic
 * under the hand parent; ThrowBall then moves it under the main parent, gives it an impulse and
 * stores its spin. Each FixedUpdate steers the spin through MovingRollingBall and, while
 * recording, samples the pose for Replay. Trigger and collision callbacks set per-throw flags,
 * which IsGoaled, IsGutter and IsReplayArea report back. IsGoaled is polled each frame and also
 * advances the finish timers.
 */
using UnityEngine;
using System.Collections;

public class BallScript : MonoBehaviour
{
	// ボール情報.
	public struct Info
	{
		public string textureName;
		public float massValue;
	};

	/// <summary>
	/// Chosen per throw in ThrowBall and mapped to a particle object by GetCurrentRollEffectObject;
	/// TwinTail and Wind can also trigger the big smash effect, and Wind alone can enable the pin
	/// crashers.
	/// </summary>
	public enum RollEffectType
	{
		Normal,
		KiraKira,
		TwinTail,
		Wind
	};



	// サウンドのクリップ
	public AudioClip rollingClip;		// ころころ音.
	public AudioClip floorHitClip;		// カツンっていう音.
	public AudioClip gutterClip;		// ガコンって音
	public AudioClip goalClip;			// スコアの音

	// ゴール失敗したか
	[HideInInspector]
	public		bool		failedGoal				= false;

	/// <summary>
	/// MovingRollingBall does nothing until ThrowBall sets this; Reset clears it.
	/// </summary>
	private		bool 		throwFlag				= false;
	/// <summary>
	/// OnTriggerStay sets this and the end of MovingRollingBall clears it, so it stays true only
	/// while the trigger keeps reporting overlap each physics step.
	/// </summary>
	private		bool		spinCollision			= false;
	private		bool		goalCollision			= false;				// ゴール判定用.
	private		bool		nearStopFlag			= false;				// ほとんど止まった状態判定用.

	private		float		goaledTime				= 0.0f;					// ゴール判定時からの時間経過判定用.
	private		float		noGoaledTime			= 0.0f;					// ゴールせず止まる判定時からの経過判定用.
	private		float		waitTime				= 0.0f;					// ボールを投げて動き出す時間判定用.

	private		float		speed					= 0.0f;
	/// <summary>
	/// Target angular velocity computed in ThrowBall from power and accuracy.
	/// </summary>
	private		Vector3		roll					= Vector3.zero;
	private		Vector3		moveVector				= Vector3.zero;

	/// <summary>
	/// Sideways acceleration applied only inside the spin zone; flickerSpeed is multiplied up each
	/// step there.
	/// </summary>
	private		float		flickerSpeed			= 0.0f;
	private		Vector3		flickerVector			= Vector3.zero;

	/// <summary>
	/// The ball hangs under yubiParent while held (Reset) and under mainParent once thrown.
	/// </summary>
	private		Transform	mainParent				= null;
	private		Transform	yubiParent				= null;

	/// <summary>
	/// Limits the smash effect to one per throw; ThrowBall and SetReplayMemory(false) clear it.
	/// </summary>
	private		bool		smashFlag				= false;
	/// <summary>
	/// Set only when the gutter is hit before the pins area has been entered.
	/// </summary>
	private		bool		gutterFlag				= false;
	private		bool		pinsAreaFlag			= false;

	private		RollEffectType	currentRollType		= RollEffectType.Normal;
	private		GameObject		ballRollEffect		= null;
	private		GameObject		ballRollEffectKiraKira = null;
	private		GameObject		ballRollEffectTwinTail = null;
	private		GameObject		ballRollEffectWind = null;
	private		ParticleSystem	ballRollEffectMain = null;
	private		GameObject		smashEffect			= null;
	private		GameObject		smashBigEffect		= null;

	/// <summary>
	/// Stays magenta only until Setup assigns a colour.
	/// </summary>
	private		Color		rollEffectColor		= Color.magenta;

	public		PinsScript	pinsScript			= null;

	/// <summary>
	/// Box colliders kept on either side of the ball; enabled only for a Wind throw against a full
	/// rack of 10 pins.
	/// </summary>
	private		GameObject	pinCrasher1			= null;
	private		GameObject	pinCrasher2			= null;

	private		bool		replayAreaFlag = false;	// リプレイ判定フラグ
	private		bool		memoryFlag = false;	// リプレイ記録フラグ

	/// <summary>
	/// One sample per FixedUpdate while recording; time is Time.fixedTime so Replay can interpolate
	/// between samples.
	/// </summary>
	struct ReplayData
	{
		public	Vector3		position;
		public	Quaternion	rotation;
		public	float		time;
	};
	private	ArrayList	replayDatas		= new ArrayList();
	/// <summary>
	/// Where Replay starts its search, so steadily increasing replay times don't rescan from the
	/// first sample.
	/// </summary>
	private int			replayPreIndex	= 0;
	/// <summary>
	/// Snapshot taken by SetReplayMemory(false) and restored by ReplayResume.
	/// </summary>
	private	ReplayData	resumeReplayData;
	private	Vector3		resumeVelocity = Vector3.zero;
	private	Vector3		resumeAngularVelocity = Vector3.zero;

	void Start()
	{
		// Raises Unity's default angular velocity cap so the roll values set in MovingRollingBall
		// are not clipped.
		GetComponent<Rigidbody>().maxAngularVelocity = 100.0f;

		currentRollType		= RollEffectType.Normal;
		ballRollEffect			= GameObject.Find( "BallRollEffect" );
		ballRollEffectKiraKira	= GameObject.Find( "BallRollEffect_kirakira" );
		ballRollEffectTwinTail	= GameObject.Find( "BallRollEffect_twintail" );
		ballRollEffectWind		= GameObject.Find( "BallRollEffect_wind" );
		if ( GameObject.Find( "BallRollEffect_main" ) )
		{
			ballRollEffectMain = GameObject.Find( "BallRollEffect_main" ).GetComponent<ParticleSystem>();
		}
		smashEffect				= GameObject.Find( "SmashEffect" );
		smashBigEffect			= GameObject.Find( "SmashEffect_2" );
		if ( GameObject.Find( "Pins" ) )
		{
			pinsScript		= GameObject.Find( "Pins" ).GetComponent<PinsScript>();
		}
		pinCrasher1		= GameObject.Find( "pinCrasher1" );
		pinCrasher2		= GameObject.Find( "pinCrasher2" );
		// Crashers start disabled; only ThrowBall turns their colliders on.
		if ( pinCrasher1 )
		{
			pinCrasher1.GetComponent<Collider>().enabled = false;
		}
		if (pinCrasher2 )
		{
			pinCrasher2.GetComponent<Collider>().enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		// Any reference still null is looked up again every frame, so objects that appear after
		// Start are picked up.
		if ( ballRollEffect == null ){ ballRollEffect = GameObject.Find( "BallRollEffect" ); }
		if ( ballRollEffectKiraKira == null ){ ballRollEffectKiraKira = GameObject.Find( "BallRollEffect_kirakira" ); }
		if ( ballRollEffectTwinTail == null ){ ballRollEffectTwinTail = GameObject.Find( "BallRollEffect_twintail" ); }
		if ( ballRollEffectWind == null ){ ballRollEffectWind = GameObject.Find( "BallRollEffect_wind" ); }
		if ( ballRollEffectMain == null && GameObject.Find( "BallRollEffect_main" ) )
		{
			ballRollEffectMain = GameObject.Find( "BallRollEffect_main" ).GetComponent<ParticleSystem>();
		}
		if ( smashEffect == null ){ smashEffect = GameObject.Find( "SmashEffect" ); }
		if ( smashBigEffect == null ){ smashBigEffect = GameObject.Find( "SmashEffect_2" ); }
		if ( pinsScript == null && GameObject.Find( "Pins" ) )
		{
			pinsScript		= GameObject.Find( "Pins" ).GetComponent<PinsScript>();
		}
		// While the active roll effect is playing it follows the ball; TwinTail is also spun about
		// z by the ball's z angular velocity times TwinEffectRate each frame.
		GameObject currentEffectObject = GetCurrentRollEffectObject();
		if ( currentEffectObject != null )
		{
			ParticleSystem effectParticle = currentEffectObject.GetComponent<ParticleSystem>();
			if ( effectParticle && effectParticle.isPlaying )
			{
				currentEffectObject.transform.localPosition		= transform.localPosition;
				if ( currentRollType == RollEffectType.TwinTail )
				{
					currentEffectObject.transform.localRotation	*= Quaternion.Euler( 0.0f, 0.0f, -GetComponent<Rigidbody>().angularVelocity.z * Time.deltaTime * ConstantValues.Ball.TwinEffectRate );
				}

				// ThrowBall plays the base effect alongside any special one, so the base one has
				// to follow the ball too.
				if ( currentEffectObject != ballRollEffect )
				{
					ballRollEffect.transform.localPosition		= transform.localPosition;
				}
			}
		}
		// Crashers sit flush against the ball: offset = sphere radius + half box width, e.g.
		// radius 0.1 and width 0.14 put them at x ±0.17.
		if ( pinCrasher1 && pinCrasher2 )
		{
			float radius = GetComponent<SphereCollider>().radius;
			float distance = pinCrasher1.GetComponent<BoxCollider>().size.x * 0.5f;
			Vector3 position = transform.localPosition;
			position.x+= (radius+distance);
			pinCrasher1.transform.localPosition = position;
			position.x-= (radius+distance)*2;
			pinCrasher2.transform.localPosition = position;

			PinCrasher pinCrasher = pinCrasher1.GetComponent<PinCrasher>();
			if ( pinCrasher )
			{
				pinCrasher.ballObject = this.gameObject;
			}
			pinCrasher = pinCrasher2.GetComponent<PinCrasher>();
			if ( pinCrasher )
			{
				pinCrasher.ballObject = this.gameObject;
			}
		}
	}

	void FixedUpdate()
	{
		// Samples are added only while memoryFlag is on; SetReplayMemory(true) starts a fresh
		// list.
		MovingRollingBall();

		// リプレイの記録
		if ( memoryFlag )
		{
			ReplayData data	= new ReplayData();
			data.position	= transform.localPosition;
			data.rotation	= transform.localRotation;
			data.time		= Time.fixedTime;
			replayDatas.Add( data );
		}
	}

	void OnTriggerStay( Collider other )
	{
		if( other.name == "Spin_collision" )
		{
			spinCollision = true;
		}
	}
	void OnTriggerEnter( Collider other )
	{
		// On the first goal entry the roll effects stop emitting (existing particles remain) and
		// the crashers are disabled; every entry restores the normal maximum delta time.
		if( other.name == "Goal_collision" )
		{
			if ( !goalCollision )
			{
				EffectStop( ballRollEffect );
				EffectStop( ballRollEffectKiraKira );
				EffectStop( ballRollEffectTwinTail );
				EffectStop( ballRollEffectWind );

				if ( pinCrasher1)
				{
					pinCrasher1.GetComponent<Collider>().enabled = false;
				}
				if (pinCrasher2 )
				{
					pinCrasher2.GetComponent<Collider>().enabled = false;
				}
			}
			goalCollision = true;

			Time.maximumDeltaTime = ConstantValues.Time.NormalMaximumDeltaTime;
		}
		else if( other.name == "PinsArea_collision" )
		{
			pinsAreaFlag = true;
		}
		else if( other.name == "ReplayArea_collision" )
		{
			// The first entry into the replay area switches to the action maximum delta time; pins
			// are made non-kinematic so the ball can knock them over.
			if ( !replayAreaFlag )
			{
				Time.maximumDeltaTime = ConstantValues.Time.ActionMaximumDeltaTime;
			}
			replayAreaFlag = true;

			// 運動制限をはずす.
			GameObject pins = GameObject.Find("Pins");
			if(pins != null)
			{
				PinsScript pinsScript = pins.GetComponent<PinsScript>();
				if(pinsScript != null)
				{
					pinsScript.SetPhysicsKinematic(false);
				}
			}
		}
	}

	void OnCollisionEnter( Collision collision )
	{
		// Pins are recognised by a "pin" name prefix; the length check keeps Substring from
		// throwing on shorter names.
		if ( collision.collider.name.Length >= 3 )
		{
			if ( collision.collider.name.Substring( 0,3 ) == "pin" )
			{
				PinScript pin = collision.gameObject.GetComponent<PinScript>();
				if ( !smashFlag && pin != null )
				{
					// collision.rigidbody is the pin's body, so the smash shows only when the hit
					// pin is moving at 0.1 or more.
					if ( collision.rigidbody.velocity.magnitude >= 0.1f )
					{
						// The big smash needs pin id 2 or lower, a TwinTail or Wind throw, and all
						// 10 pins still standing.
						if (pin.id <= 2 && ( currentRollType == RollEffectType.TwinTail || currentRollType == RollEffectType.Wind ) && pinsScript != null && pinsScript.GetExistCount() == 10 )
						{
							EffectPlay( smashBigEffect, false );
						}
						else
						{
							EffectPlay( smashEffect, false );
						}
						smashFlag = true;
					}
				}
			}
		}

		// On lane contact, before a goal and with sound on, the AudioSource's own clip (the
		// rolling loop) starts, plus a one-shot floor hit; nothing restarts while it is already
		// playing.
		if( collision.collider.name == "Lane_collision" && !GetComponent<AudioSource>().isPlaying && !goalCollision && GlobalScript.Instance.IsSound )
		{
			GetComponent<AudioSource>().Play();
			GetComponent<AudioSource>().PlayOneShot(floorHitClip);
		}

		if( collision.collider.name == "Garter_collision" )
		{
			if ( GlobalScript.Instance.IsSound )
			{
				if ( GetComponent<AudioSource>().isPlaying )
				{
					GetComponent<AudioSource>().Stop();
				}
				// Before the pins area and on the first gutter hit the gutter clip plays;
				// otherwise the goal clip plays at half volume.
				if ( !pinsAreaFlag && !gutterFlag )
				{
					GetComponent<AudioSource>().PlayOneShot(gutterClip);
				}
				else
				{
					GetComponent<AudioSource>().PlayOneShot(goalClip, 0.5f);
				}
			}
			// Gutter hits after the pins area don't count as a gutter and leave the crashers
			// alone.
			if ( !pinsAreaFlag )
			{
				gutterFlag = true;

				if ( pinCrasher1)
				{
					pinCrasher1.GetComponent<Collider>().enabled = false;
				}
				if (pinCrasher2 )
				{
					pinCrasher2.GetComponent<Collider>().enabled = false;
				}
			}
		}

		// Touching any child of an object named "Blocks" stops the special effects but leaves the
		// base effect running.
		if (collision.collider.transform.parent != null && collision.collider.transform.parent.name == "Blocks")
		{
			EffectStop( ballRollEffectKiraKira );
			EffectStop( ballRollEffectTwinTail );
			EffectStop( ballRollEffectWind );
		}
	}

	GameObject GetCurrentRollEffectObject()
	{
		switch ( currentRollType )
		{
		case RollEffectType.Normal:
			return ballRollEffect;
		case RollEffectType.KiraKira:
			return ballRollEffectKiraKira;
		case RollEffectType.TwinTail:
			return ballRollEffectTwinTail;
		case RollEffectType.Wind:
			return ballRollEffectWind;
		}
		// Fallback for values outside the enum.
		return ballRollEffect;
	}

	static void EffectClear( GameObject effectObject )
	{
		if ( effectObject == null )
		{
			return;
		}
		ParticleSystem effect = effectObject.GetComponent<ParticleSystem>();
		if ( effect == null )
		{
			return;
		}
		effect.Stop();
		// Unlike EffectStop, this also removes live particles; Reset uses it so nothing from a
		// previous throw stays visible.
		effect.Clear();
	}

	static void EffectStop( GameObject effectObject )
	{
		if ( effectObject == null )
		{
			return;
		}
		ParticleSystem effect = effectObject.GetComponent<ParticleSystem>();
		if ( effect == null )
		{
			return;
		}
		effect.Stop();
	}

	void EffectPlay( GameObject effectObject, bool withRotation )
	{
		if ( effectObject == null )
		{
			return;
		}
		ParticleSystem effect = effectObject.GetComponent<ParticleSystem>();
		if ( effect == null )
		{
			return;
		}
		// The effect is moved to the ball before playing; withRotation also copies the ball's
		// world rotation (used for TwinTail).
		effectObject.transform.localPosition = transform.localPosition;
		if ( withRotation )
		{
			effectObject.transform.rotation = transform.rotation;
		}
		effect.Play();
	}

	public bool IsGoaled()
	{
		// Meant to be polled once per frame: each call adds Time.deltaTime to the timers, so extra
		// calls shorten every wait.
		waitTime+= Time.deltaTime;
		if ( goalCollision )
		{
			goaledTime += Time.deltaTime;
			// After a goal, this returns true once goaledTime passes GoaledWait and leaves
			// failedGoal false.
			if ( goaledTime > ConstantValues.Ball.GoaledWait )
			{
				return true;
			}
		}
		else
		{
			if ( waitTime >= ConstantValues.Ball.ThrowMaxWait )	// 超長い時間経過したら
			{
				failedGoal = true;
				return true;
			}
			if( GetComponent<Rigidbody>() )
			{
				// ほとんど止まっている
				if ( GetComponent<Rigidbody>().velocity.sqrMagnitude <= ConstantValues.Ball.NearStopVelocitySqrt )
				{
					// The base effect stops only on the step into the near-stop state.
					if ( !nearStopFlag )
					{
						EffectStop( ballRollEffect );
					}
					nearStopFlag = true;
					// noGoaledTime is not reset when the ball speeds up again; only ThrowBall
					// zeroes it, so separate slow periods add up.
					noGoaledTime+= Time.deltaTime;
					if ( noGoaledTime > ConstantValues.Ball.NoGoaledWait )
					{
						failedGoal = true;
						return true;
					}
				}
				else
				{
					nearStopFlag = false;
				}
			}
			else
			{
				nearStopFlag = false;
			}
		}
		return false;
	}

	public bool IsGutter()
	{
		return gutterFlag;
	}

	public bool IsReplayArea()
	{
		return replayAreaFlag;
	}

	// 投げたボールを転がす(毎Updateする).
	void MovingRollingBall()
	{
		// Three regimes: in the spin zone before goal, gutter or near-stop, the spin is boosted
		// and a growing sideways push applies; outside the zone the spin is held at roll;
		// otherwise (goal, near-stop, or gutter inside the zone) the spin decays.
		if( !throwFlag )
		{
			return;
		}
		if( GetComponent<Rigidbody>().isKinematic )
		{
			return;
		}

		if ( !goalCollision && !gutterFlag && spinCollision && !nearStopFlag )
		{
			GetComponent<Rigidbody>().angularVelocity = roll * ConstantValues.Ball.DrySpinMulVelocity;

			// 横方向の速度が　1.0 　xに関しては修正する
			if( 1.0f >= Mathf.Abs( GetComponent<Rigidbody>().velocity.x ) )
			{
				GetComponent<Rigidbody>().AddForce( flickerVector * flickerSpeed * Time.fixedDeltaTime / ConstantValues.BaseFrameRate,ForceMode.Acceleration );
				
				// 毎フレーム加速
				flickerSpeed *= Mathf.Pow( ConstantValues.Ball.DrySpinMulSpeed, Time.fixedDeltaTime / ConstantValues.BaseFrameRate );
			}
		}
		else if ( !goalCollision && !spinCollision && !nearStopFlag )
		{
			GetComponent<Rigidbody>().angularVelocity = roll;
		}
		else
		{
			// Inside FixedUpdate, Time.deltaTime returns the fixed step, so the decay matches the
			// spin-zone scaling.
			GetComponent<Rigidbody>().angularVelocity*= Mathf.Pow( ConstantValues.Ball.SpinStopRate, Time.deltaTime / ConstantValues.BaseFrameRate );
		}
		spinCollision = false;
	}

	public void Setup(Transform mainTarget, Transform yubiTarget, Info info)
	{
		// If the texture is not found, the material keeps its current texture.
		Texture2D texture = Resources.Load ( info.textureName, typeof( Texture2D ) ) as Texture2D;
		if( texture != null )
		{
			gameObject.GetComponent<Renderer>().material.mainTexture = texture;
		}

		// Default colour; two texture names override it.
		rollEffectColor	= new Color( 1.0f, 74.0f/255.0f, 116.0f/255.0f );
		switch ( info.textureName )
		{
		case "ball002":
			rollEffectColor	= new Color( 6.0f/255.0f, 67.0f/255.0f, 254.0f/255.0f );
			break;
		case "ball003":
			rollEffectColor	= new Color( 232.0f/255.0f, 70.0f/255.0f, 43.0f/255.0f );
			break;
		}
		

		// Both parents must be set before Reset or ThrowBall reparents the ball.
		mainParent = mainTarget;
		yubiParent = yubiTarget;

		// 重さ変更
		GetComponent<Rigidbody>().mass = info.massValue;
		// 初期化
		Reset();
	}

	public void Reset()
	{
		throwFlag = false;

		GetComponent<Rigidbody>().isKinematic = false;

		// Velocities are zeroed while the body is still non-kinematic; it is then frozen on all
		// axes, without gravity, and made kinematic at a fixed offset under yubiParent.
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		GetComponent<Rigidbody>().useGravity = false;
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
		GetComponent<Rigidbody>().isKinematic = true;

		transform.parent = yubiParent;
		transform.localPosition = new Vector3(0.1f, 0, 0.08f);
		transform.localRotation = Quaternion.identity;

		Time.maximumDeltaTime = ConstantValues.Time.NormalMaximumDeltaTime;

		if( GetComponent<AudioSource>().isPlaying)
			GetComponent<AudioSource>().Stop();

		EffectClear( ballRollEffect );
		EffectClear( ballRollEffectKiraKira );
		EffectClear( ballRollEffectTwinTail );
		EffectClear( ballRollEffectWind );
		EffectClear( smashEffect );
		EffectClear( smashBigEffect );
	}

	public void SetReplayMemory( bool flag )
	{
		// true starts a new recording; false stops it, snapshots the pose and velocities for
		// ReplayResume, and clears smashFlag so the next pin contact can play the smash again.
		memoryFlag = flag;
		if ( flag )
		{
			replayPreIndex = 0;
			replayDatas.Clear();
		}
		else
		{
			resumeReplayData.position	= transform.localPosition;
			resumeReplayData.rotation	= transform.localRotation;
			resumeVelocity				= GetComponent<Rigidbody>().velocity;
			resumeAngularVelocity		= GetComponent<Rigidbody>().angularVelocity;

			smashFlag					= false;
		}
	}
	public void SetReplayMemoryStop()
	{
		// Stops recording without taking a resume snapshot.
		memoryFlag = false;
	}

	public void ReplayResume()
	{
		transform.localPosition	= resumeReplayData.position;
		transform.localRotation	= resumeReplayData.rotation;
		GetComponent<Rigidbody>().velocity = resumeVelocity;
		GetComponent<Rigidbody>().angularVelocity = resumeAngularVelocity;
	}

	// リプレイメソッド.
	public void Replay(float replayTime)
	{
		// Finds the first sample later than replayTime and blends from the sample before it, e.g.
		// samples at 1.00 and 1.02 with replayTime 1.005 give rate 0.25. Seeking backwards
		// restarts the search from 0, and times past the last sample hold the final pose.
		if ( replayDatas.Count <= 0 )
		{
			return;
		}
		if ( replayPreIndex >= replayDatas.Count )
		{
			replayPreIndex = 0;
		}
		ReplayData preData = (ReplayData)replayDatas[replayPreIndex];
		if ( preData.time > replayTime )
		{
			replayPreIndex = 0;
		}
		for ( int i = replayPreIndex; i < replayDatas.Count; i++ )
		{
			ReplayData nowData = (ReplayData)replayDatas[i];
			if ( nowData.time > replayTime )
			{
				float rate = ( replayTime - preData.time ) / ( nowData.time - preData.time );
				transform.localPosition	= Vector3.Lerp( preData.position, nowData.position, rate );
				transform.localRotation	= Quaternion.Lerp( preData.rotation, nowData.rotation, rate );

				// Starts the next search at the earlier sample, so it can be preData again.
				replayPreIndex = Mathf.Max( i-1, 0 );
				return ;
			}
			preData = nowData;
		}

		{
			preData = (ReplayData)replayDatas[replayDatas.Count-1];
			transform.localPosition	= preData.position;
			transform.localRotation	= preData.rotation;
		}
	}

	// ボール投げ実行.
	public void ThrowBall(
		float powerValue,
		float accuracyValue,
		float directionValue,
		RollEffectType rollType
	)
	{
		// Every per-throw flag, timer and replay buffer is reset here, so each throw starts clean.
		throwFlag = true;
		spinCollision = false;
		goalCollision = false;
		smashFlag = false;
		gutterFlag = false;
		pinsAreaFlag = false;
		replayAreaFlag = false;
		memoryFlag = false;
		replayPreIndex = 0;
		replayDatas.Clear();
		failedGoal = false;

		nearStopFlag = false;
		goaledTime = 0.0f;
		noGoaledTime = 0.0f;
		waitTime = 0.0f;

		GetComponent<Rigidbody>().isKinematic = false;

		GetComponent<Rigidbody>().useGravity = true;
		GetComponent<Rigidbody>().constraints = 0;

		// The ball is reparented before InverseTransformDirection, so the local direction is taken
		// in the new parent space; AddRelativeForce turns it back to world space.
		transform.parent = mainParent;

		//	ボールに速度を与える
		powerValue = Mathf.Max ( 0.5f, powerValue );

		// Accuracy is clamped to ±0.25 and scaled to ±1, e.g. 0.1 becomes 0.4; power is at least
		// 0.5.
		accuracyValue = Mathf.Clamp( accuracyValue, -0.25f, 0.25f );
		accuracyValue *= 4;

		float abs = Mathf.Abs( accuracyValue );


		speed = ( powerValue * ConstantValues.Ball.SpeedPower * ConstantValues.Ball.SpeedRate );
		// Starts from -Z, rotated by directionValue degrees about Y.
		moveVector = Quaternion.Euler( 0, directionValue, 0) * new Vector3( 0.0f ,0.0f , -1.0f );
		moveVector = transform.InverseTransformDirection( moveVector );
		moveVector.Normalize();


		flickerSpeed	= abs * ConstantValues.Ball.SpinPower * ConstantValues.Ball.SpeedRate;
		// After Normalize this is only the sign of the accuracy on x; zero accuracy leaves a zero
		// vector and no sideways push.
		flickerVector.x	= 1.0f * accuracyValue;
		flickerVector.y	= 0.0f;
		flickerVector.z	= 0.0f;
		flickerVector.Normalize();


		GetComponent<Rigidbody>().velocity = Vector3.zero;
		GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		GetComponent<Rigidbody>().AddRelativeForce( moveVector * speed, ForceMode.Impulse );


		// ▲の左右の閾値から 回転（ + 逆方向  - 順方向）.
		roll.x = -powerValue * ConstantValues.Ball.RollPower;
		roll.y = 0;
		roll.z = -accuracyValue * ConstantValues.Ball.RollPower;

		currentRollType = rollType;

		GameObject currentEffectObject = GetCurrentRollEffectObject();
		EffectPlay( currentEffectObject, currentRollType == RollEffectType.TwinTail );
		if ( currentEffectObject != ballRollEffect )
		{
			EffectPlay( ballRollEffect, false );
		}
		if ( ballRollEffectMain )
		{
			// Tints the main particles with the colour chosen in Setup.
			ballRollEffectMain.startColor = rollEffectColor;
		}

		// ウィンド系スキルの場合、ピンクラッシャー設定.
        if ( currentRollType == RollEffectType.Wind && pinCrasher1 && pinCrasher2 && pinsScript && pinsScript.GetExistCount() == 10 )
		{
			// Crasher width is 0.07 × power, e.g. power 2 gives 0.14; both are placed as in Update
			// and enabled.
			BoxCollider boxCollider1 = pinCrasher1.GetComponent<BoxCollider>();
			BoxCollider boxCollider2 = pinCrasher2.GetComponent<BoxCollider>();
			Vector3 size = boxCollider1.size;
			size.x = 0.07f * powerValue;
			boxCollider1.size	= size;
			boxCollider2.size	= size;

			float radius = GetComponent<SphereCollider>().radius;
			float distance = pinCrasher1.GetComponent<BoxCollider>().size.x * 0.5f;
			Vector3 position = transform.localPosition;
			position.x+= (radius+distance);
			pinCrasher1.transform.localPosition = position;
			position.x-= (radius+distance)*2;
			pinCrasher2.transform.localPosition = position;

			pinCrasher1.GetComponent<Collider>().enabled = true;
			pinCrasher2.GetComponent<Collider>().enabled = true;
		}
	}
}
