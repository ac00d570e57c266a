/*
 * Records and replays the pins, ball and game camera on one shared clock. Setup must run first to
 * store the three objects. MemoryStart switches each to recording once and starts the clock at the
 * current time. ReplayStart and ReplayResume reach the three only while a recording is flagged.
 * Update hands all three the same playback time every frame.
 */
using UnityEngine;

public class ReplayScript {

	PinsScript	pinsScript;
	BallScript	ballScript;
	GameCameraScript gameCameraScript;
	
	float	startTime;
	float	replayTime;
	bool	memoryFlag;
	
	// Use this for initialization
	public void Setup(PinsScript srcPinsScript, BallScript srcBallScript, GameCameraScript srcGameCameraScript) {
	
		pinsScript = srcPinsScript;
		ballScript = srcBallScript;
		gameCameraScript = srcGameCameraScript;
		
		memoryFlag = false;
	}
	
	public void MemoryStart() {
	
		// The flag stops a second MemoryStart before MemoryStop from restarting recording or
		// resetting the clock.
		if(!memoryFlag) {
			pinsScript.SetReplayMemory(true);
			ballScript.SetReplayMemory(true);
			gameCameraScript.SetReplayMemory(true);
			
			startTime = Time.time;
			replayTime = startTime;
			
			memoryFlag = true;
		}
	}
	
	public void MemoryStop() {
	
		if(memoryFlag) {
			pinsScript.SetReplayMemoryStop();
			ballScript.SetReplayMemoryStop();
			gameCameraScript.SetReplayMemoryStop();
			
			memoryFlag = false;
		}
	}
	
	public void ReplayStart() {
		// Without a prior MemoryStart the call does nothing, so playback cannot be switched on for
		// objects that never recorded.
		if(memoryFlag) {
			pinsScript.SetReplayMemory(false);
			ballScript.SetReplayMemory(false);
			gameCameraScript.SetReplayMemory(false);
		}
	}
	
	public void ReplayResume() {
		if(memoryFlag) {
			pinsScript.ReplayResume();
			ballScript.ReplayResume();
			gameCameraScript.ReplayResume();
		}
	}
	
	
	// Update is called once per frame
	public void Update () {
		pinsScript.Replay(replayTime);
		ballScript.Replay(replayTime);
		gameCameraScript.Replay(replayTime);
		
		// Time advances by frame time times the replay speed constant, starting from when
		// recording began, so all three objects stay in step.
		replayTime += Time.deltaTime * ConstantValues.Replay.ReplaySpeed;
		
	}
}
