using UnityEngine;
using System.Collections;

public class PinsScript : MonoBehaviour
{
	// 隣り合うピン (ID 0-9 = 1番-10番).
	static readonly int[,] neighbours = {
		{ 0, 1 }, { 0, 2 }, { 1, 3 }, { 1, 4 }, { 2, 4 }, { 2, 5 },
		{ 3, 6 }, { 3, 7 }, { 4, 7 }, { 4, 8 }, { 5, 8 }, { 5, 9 },
		// A pin straight behind another (2-8, 3-9) is a sleeper, not a split.
		{ 1, 7 }, { 2, 8 }
	};

	// Speeds at or below this (squared) count as stopped.
	public		float		movedThreshold		= 0.01f;

	private		PinScript[]		pins				= null;
	private		Vector3[]		standbyPositions	= null;
	private		Quaternion[]	standbyRotations	= null;

	private		bool		memoryFlag			= false;	// リプレイ記録フラグ

	struct ReplayData
	{
		public	Vector3[]		positions;
		public	Quaternion[]	rotations;
		public	float			time;
	};
	private	ArrayList	replayDatas		= new ArrayList();
	private int			replayPreIndex	= 0;
	private	ReplayData	resumeReplayData;
	private	Vector3[]	resumeVelocities			= new Vector3[10];
	private	Vector3[]	resumeAngularVelocities		= new Vector3[10];

	void Start()
	{
		Setup();
	}

	// Collects the pins by id and keeps their standby pose, once.
	void Setup()
	{
		if ( pins != null )
		{
			return;
		}
		pins				= new PinScript[10];
		standbyPositions	= new Vector3[10];
		standbyRotations	= new Quaternion[10];
		foreach ( PinScript pin in GetComponentsInChildren<PinScript>( true ) )
		{
			pins[pin.id]				= pin;
			standbyPositions[pin.id]	= pin.transform.localPosition;
			standbyRotations[pin.id]	= pin.transform.localRotation;
		}
	}

	void FixedUpdate()
	{
		// リプレイの記録
		if ( memoryFlag )
		{
			replayDatas.Add( TakePoses() );
		}
	}

	ReplayData TakePoses()
	{
		ReplayData data	= new ReplayData();
		data.positions	= new Vector3[10];
		data.rotations	= new Quaternion[10];
		for ( int i = 0; i < 10; i++ )
		{
			data.positions[i]	= pins[i].transform.localPosition;
			data.rotations[i]	= pins[i].transform.localRotation;
		}
		data.time		= Time.fixedTime;
		return data;
	}

	/// <summary>
	/// allReset: every pin stands at its standby pose, then the fallPins mask is taken away and
	/// pink / gold pins are chosen among the standing ones. Otherwise the pins down are taken away.
	/// </summary>
	public void ResetPins( bool allReset, int fallPins, int pinkPins )
	{
		Setup();
		if ( !allReset )
		{
			for ( int i = 0; i < 10; i++ )
			{
				if ( IsFallPin( i ) )
				{
					pins[i].gameObject.SetActive( false );
				}
			}
			return;
		}

		for ( int i = 0; i < 10; i++ )
		{
			PinScript pin = pins[i];
			pin.gameObject.SetActive( true );
			pin.transform.localPosition = standbyPositions[i];
			pin.transform.localRotation = standbyRotations[i];

			// Velocities are zeroed while still dynamic, then the pin is made kinematic.
			Rigidbody body = pin.GetComponent<Rigidbody>();
			body.isKinematic = false;
			body.velocity = Vector3.zero;
			body.angularVelocity = Vector3.zero;
			body.isKinematic = true;

			pin.SetColor( false, false );
			if ( ( fallPins & ( 1 << i ) ) != 0 )
			{
				pin.gameObject.SetActive( false );
			}
		}

		// ピンクピン
		int count = Mathf.Min( pinkPins, GetExistCount() );
		while ( count > 0 )
		{
			PinScript pin = pins[Random.Range( 0, 10 )];
			if ( pin.gameObject.activeSelf && !pin.pinkFlag )
			{
				pin.SetColor( true, false );
				count--;
			}
		}

		// ゴールドピン
		for ( int i = 0; i < 10; i++ )
		{
			if ( pins[i].gameObject.activeSelf && Random.value < ConstantValues.Pin.GoldAppearance )
			{
				pins[i].SetColor( pins[i].pinkFlag, true );
			}
		}
	}

	// A taken-away pin counts as down.
	public bool IsFallPin( int i )
	{
		return !pins[i].gameObject.activeSelf || pins[i].IsFall();
	}

	// Down in this rack, taken-away pins included.
	public int GetFallCount()
	{
		int count = 0;
		for ( int i = 0; i < 10; i++ )
		{
			if ( IsFallPin( i ) )
			{
				count++;
			}
		}
		return count;
	}

	public int GetExistCount()
	{
		return 10 - GetFallCount();
	}

	// Bit i set = pin i down.
	public int GetFallFlag()
	{
		int flag = 0;
		for ( int i = 0; i < 10; i++ )
		{
			if ( IsFallPin( i ) )
			{
				flag |= 1 << i;
			}
		}
		return flag;
	}

	// Down this throw (not yet taken away) and pink.
	public int GetFallPinkPinsCount()
	{
		return CountFallThisThrow( false );
	}

	// Down this throw (not yet taken away) and gold.
	public int GetFallGoldPinsCount()
	{
		return CountFallThisThrow( true );
	}

	int CountFallThisThrow( bool gold )
	{
		int count = 0;
		for ( int i = 0; i < 10; i++ )
		{
			if ( pins[i].gameObject.activeSelf && pins[i].IsFall() && ( gold ? pins[i].goldFlag : pins[i].pinkFlag ) )
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Head pin down and the standing pins in two or more groups: flood fill from one standing
	/// pin through standing neighbours, then look for a standing pin left unreached.
	/// </summary>
	public bool IsSplit()
	{
		if ( !IsFallPin( 0 ) )
		{
			return false;
		}
		bool[] reached = new bool[10];
		for ( int i = 0; i < 10; i++ )
		{
			if ( !IsFallPin( i ) )
			{
				reached[i] = true;
				break;
			}
		}
		bool grown = true;
		while ( grown )
		{
			grown = false;
			for ( int n = 0; n < neighbours.GetLength( 0 ); n++ )
			{
				int a = neighbours[n, 0];
				int b = neighbours[n, 1];
				if ( reached[a] != reached[b] && !IsFallPin( a ) && !IsFallPin( b ) )
				{
					reached[a] = true;
					reached[b] = true;
					grown = true;
				}
			}
		}
		for ( int i = 0; i < 10; i++ )
		{
			if ( !IsFallPin( i ) && !reached[i] )
			{
				return true;
			}
		}
		return false;
	}

	// Pins fell in this rack but the head pin stands.
	public bool IsNoHead()
	{
		return GetFallCount() > 0 && !IsFallPin( 0 );
	}

	// An active pin still moving.
	public bool IsMovedWait()
	{
		for ( int i = 0; i < 10; i++ )
		{
			if ( pins[i].gameObject.activeSelf && pins[i].GetComponent<Rigidbody>().velocity.sqrMagnitude > movedThreshold )
			{
				return true;
			}
		}
		return false;
	}

	public void SetPhysicsKinematic( bool flag )
	{
		for ( int i = 0; i < 10; i++ )
		{
			pins[i].GetComponent<Rigidbody>().isKinematic = flag;
		}
	}

	/// <summary>
	/// While the head pin stands, the pocket between pins 1 and 3 (pocket13 true) or 1 and 2;
	/// otherwise the middle of the standing pins. World position.
	/// </summary>
	public Vector3 GetTargetPocketPosition( bool pocket13 )
	{
		if ( !IsFallPin( 0 ) )
		{
			PinScript side = pocket13 ? pins[2] : pins[1];
			return ( pins[0].transform.position + side.transform.position ) * 0.5f;
		}
		Vector3 total = Vector3.zero;
		int count = 0;
		for ( int i = 0; i < 10; i++ )
		{
			if ( !IsFallPin( i ) )
			{
				total += pins[i].transform.position;
				count++;
			}
		}
		if ( count == 0 )
		{
			return transform.position;
		}
		return total / count;
	}

	/// <summary>
	/// true starts a fresh recording. false snapshots poses and velocities for ReplayResume.
	/// SetReplayMemoryStop stops recording without taking a snapshot.
	/// </summary>
	public void SetReplayMemory( bool flag )
	{
		memoryFlag = flag;
		if ( flag )
		{
			replayPreIndex = 0;
			replayDatas.Clear();
		}
		else
		{
			resumeReplayData = TakePoses();
			for ( int i = 0; i < 10; i++ )
			{
				resumeVelocities[i]			= pins[i].GetComponent<Rigidbody>().velocity;
				resumeAngularVelocities[i]	= pins[i].GetComponent<Rigidbody>().angularVelocity;
			}
		}
	}
	public void SetReplayMemoryStop()
	{
		memoryFlag = false;
	}

	public void ReplayResume()
	{
		for ( int i = 0; i < 10; i++ )
		{
			pins[i].transform.localPosition	= resumeReplayData.positions[i];
			pins[i].transform.localRotation	= resumeReplayData.rotations[i];
			pins[i].GetComponent<Rigidbody>().velocity = resumeVelocities[i];
			pins[i].GetComponent<Rigidbody>().angularVelocity = resumeAngularVelocities[i];
		}
	}

	// リプレイメソッド (BallScript.Replay と同じ補間).
	public void Replay( float replayTime )
	{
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
				SetPoses( preData, nowData, rate );
				replayPreIndex = Mathf.Max( i-1, 0 );
				return ;
			}
			preData = nowData;
		}

		// Past the last sample, the last recorded pose is held.
		preData = (ReplayData)replayDatas[replayDatas.Count-1];
		SetPoses( preData, preData, 0.0f );
	}

	// Only active pins are moved; taken-away ones stay hidden.
	void SetPoses( ReplayData preData, ReplayData nowData, float rate )
	{
		for ( int i = 0; i < 10; i++ )
		{
			if ( pins[i].gameObject.activeSelf )
			{
				pins[i].transform.localPosition	= Vector3.Lerp( preData.positions[i], nowData.positions[i], rate );
				pins[i].transform.localRotation	= Quaternion.Lerp( preData.rotations[i], nowData.rotations[i], rate );
			}
		}
	}
}
