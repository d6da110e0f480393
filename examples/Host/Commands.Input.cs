using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	// The phone's touch gestures and motion, the way a phone gives them to Unity (StandInInput):
	//   swipe <x> <y> <dx> <dy>   one finger down at a screen point, moved by dx, dy over half a second, then lifted
	//   pinch <in|out>            two fingers across the screen's center, coming together (in) or moving apart (out)
	//   gyro <yaw> <pitch>        the phone turned yaw degrees to the right and tilted pitch degrees up from the pose the player
	//                             holds it in (gyro 0 0: HoldPitch up from lying flat, face up; the level's camera rests looking
	//                             down at the monster, inside the camera's vertical limits, so that a swipe turns it)
	//   shake [seconds]           the phone shaken side to side at 3 g (half a second if not given), in frames of a phone's
	//                             1/60 s, the rate Camera.cs's shake filter is made for (frames of FrameTime zero it each frame)
	public partial class Commands
	{
		const int GestureFrames = 10;
		const float ShakeFrameTime = 1f / 60f;
		const float HoldPitch = 51f;

		// The gyro's attitude: its frame is right-handed, z up (identity lies flat, face up), so turning right is a negative turn about z
		static Quaternion Attitude(float yaw, float pitch)
		{
			return Quaternion.AngleAxis(-yaw, Vector3.forward) * Quaternion.AngleAxis(HoldPitch + pitch, Vector3.right);
		}

		void Gesture(string[] words)
		{
			switch (words[0].ToLowerInvariant())
			{
				case "swipe":
					StandInInput.Swipe(new Vector2(Number(words, 1), Number(words, 2)), new Vector2(Number(words, 3), Number(words, 4)), GestureFrames);
					break;
				case "pinch":
					string way = Word(words, 1).ToLowerInvariant();
					if (way != "in" && way != "out") throw new HostCommandException("pinch in|out");
					StandInInput.Pinch(way == "in" ? 400f : 200f, way == "in" ? -200f : 200f, GestureFrames);
					break;
				case "gyro":
					StandInInput.Turn(Attitude(Number(words, 1), Number(words, 2)));
					break;
				case "shake":
					List<Vector3> shake = new List<Vector3>();
					int frames = Mathf.RoundToInt((words.Length > 1 ? Number(words, 1) : 0.5f) / ShakeFrameTime);
					for (int i = 0; i < frames; i++)
					{
						shake.Add(new Vector3(i % 2 == 0 ? 3f : -3f, 0f, -1f));
					}
					StandInInput.Accelerate(shake);
					while (!StandInInput.Idle)
					{
						StandIn.Frame(ShakeFrameTime);
						Report();
					}
					break;
			}
			Settle();
		}
	}
}
