using UnityEngine;
using System;
using System.Collections;

// Moves a clip's normalizedTime by a number of frames over game time: the cars along their paths,
// the flags of the language carousel, and clips that must run while the game is paused.
public static class AnimationExtensions {

	public static float animSpeed1 = 60f; // frames a second a car moves; twice that when fast
	public static bool braker1, braker2, braker3, braker4;
	public static float leftFrames1, leftFrames2, leftFrames3, leftFrames4;
	public static float totalFramesPlay;

	// Moves the clip on by frames/totalFrames from where it stands, then done(true). clamp: stop at
	// the clip's end, else wrap around. A set braker{player} stops the move early (then done(true));
	// the frames not moved stay in leftFrames{player}.
	public static IEnumerator Play (this Animation anim, string clip, float frames, float totalFrames, bool clamp, bool fast, Action<bool> done, int player) {
		// Clears a braker set during an earlier move, so a stale stop cannot end this move on its
		// first frame.
		SetBraker (player, false);
		totalFramesPlay = totalFrames;
		AnimationState state = anim [clip];
		// Speed 0 keeps the clip still. Only the normalizedTime writes below move it.
		state.speed = 0;
		anim.Play (clip);
		float start = state.normalizedTime;
		float moved = 0;
		SetLeft (player, frames);
		while (moved < frames) {
			yield return null;
			if (GetBraker (player)) {
				SetBraker (player, false);
				break;
			}
			if (anim == null || !anim.IsPlaying (clip))
				yield break; // stopped by the race (a crossroads, the casino, the end)
			// At 60 frames a second and deltaTime 0.025, a normal move covers 1.5 frames per tick
			// and a fast one 3. The total is capped at frames.
			moved = Mathf.Min (frames, moved + animSpeed1 * (fast ? 2f : 1f) * Time.deltaTime);
			float t = start + moved / totalFrames;
			if (clamp && t >= 1f && moved < frames) {
				// the clip's end (a shortcut's end, the finish) comes first: its trigger goes on from here
				state.normalizedTime = 1f;
				// Example: start 0.9, totalFrames 200, frames 30. The end is 20 frames away, so
				// leftFrames becomes 10. done is not called on this path.
				SetLeft (player, frames - (1f - start) * totalFrames);
				yield break;
			}
			state.normalizedTime = clamp ? Mathf.Min (t, 1f) : t;
			SetLeft (player, frames - moved);
		}
		done (true);
	}

	// A shortcut's clip, entered from its start.
	public static IEnumerator PlayP (this Animation anim, string clip, float frames, float totalFrames, bool clamp, bool fast, Action<bool> done, int player) {
		anim [clip].normalizedTime = 0;
		return anim.Play (clip, frames, totalFrames, clamp, fast, done, player);
	}

	// The clip from startFrame on.
	public static IEnumerator PlayContinue (this Animation anim, string clip, int startFrame, float frames, float totalFrames, bool clamp, bool fast, Action<bool> done, int player) {
		anim [clip].normalizedTime = startFrame / totalFrames;
		return anim.Play (clip, frames, totalFrames, clamp, fast, done, player);
	}

	// The flag carousel: each flag moves by offsetFrames/totalFrames at once and wraps around (the
	// scrolling comes from the callers' moves frame after frame, so the line-up on release measures
	// where the flags really stand, with no move still under way).
	public static IEnumerator Play (this Animation anim, string clip, float offsetFrames, int totalFrames, bool clamp) {
		AnimationState state = anim [clip];
		state.speed = 0;
		anim.Play (clip);
		// Example of the wrap: 0.95 + 20/200 = 1.05 becomes 0.05, and 0.02 - 20/200 = -0.08
		// becomes 0.92.
		float t = state.normalizedTime + offsetFrames / totalFrames;
		state.normalizedTime = clamp ? Mathf.Clamp01 (t) : t - Mathf.Floor (t);
		yield break;
	}

	// Plays the (1-second) clip through in real time, so it runs while Time.timeScale is 0.
	public static IEnumerator PlayTimescale (this Animation anim, string clip, bool backwards, Action<bool> done) {
		AnimationState state = anim [clip];
		state.speed = 0;
		state.normalizedTime = backwards ? 1f : 0f;
		anim.Play (clip);
		float last = Time.realtimeSinceStartup;
		float played = 0;
		while (played < 1f) {
			yield return null;
			// Real-time deltas are used because Time.deltaTime is 0 while timeScale is 0.
			played += Time.realtimeSinceStartup - last;
			last = Time.realtimeSinceStartup;
			state.normalizedTime = Mathf.Clamp01 (backwards ? 1f - played : played);
		}
		anim.Stop (clip);
		done (true);
	}

	static bool GetBraker (int player) {
		// Any player number other than 1, 2 or 3 falls to the fourth slot. The same holds in
		// SetBraker and SetLeft.
		return player == 1 ? braker1 : player == 2 ? braker2 : player == 3 ? braker3 : braker4;
	}

	static void SetBraker (int player, bool value) {
		if (player == 1) braker1 = value;
		else if (player == 2) braker2 = value;
		else if (player == 3) braker3 = value;
		else braker4 = value;
	}

	static void SetLeft (int player, float value) {
		if (player == 1) leftFrames1 = value;
		else if (player == 2) leftFrames2 = value;
		else if (player == 3) leftFrames3 = value;
		else leftFrames4 = value;
	}
}
