// Stand-in for the Unity engine's Physics and LayerMask (UnityEngine): headless raycasts against box/sphere/capsule colliders, trigger and OnMouse messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) => mask.m_Mask;
		public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

		// The project's layers (Unity's built-in ones, then the game's, in the order src/Scripts/gameobject/utils/Layers.cs lists them).
		static readonly string[] s_Names = BuildNames();
		static string[] BuildNames()
		{
			var n = new string[32];
			n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water"; n[5] = "UI";
			string[] user = { "Wall", "TransparentWall", "Whole", "Touch", "GravityCollider", "DiodeTouch", "HUD", "SkyCamera", "Character",
				"ScenarioObjects", "NavMeshCollider", "ScoreCollider", "UI3D", "UI3DFX", "CharacterRoot", "Snowman", "nolightmap", "Balloon" };
			for (int i = 0; i < user.Length; i++) n[8 + i] = user[i];
			return n;
		}

		public static int NameToLayer(string layerName) => Array.IndexOf(s_Names, layerName);
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		// Enabled box/sphere/capsule colliders on active objects (mesh colliders are skipped).
		static List<Collider> ActiveColliders()
		{
			var list = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c != null && c.enabled && c.gameObject.activeInHierarchy && !(c is MeshCollider)) list.Add(c);
			return list;
		}

		// Unity's default: queries hit triggers too.
		static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in ActiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				RaycastHit hit;
				if (c.Raycast(ray, out hit, maxDistance)) hits.Add(hit);
			}
			return hits.ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			bool found = false;
			foreach (RaycastHit hit in RaycastAll(ray, maxDistance, layerMask))
				if (!found || hit.distance < hitInfo.distance) { hitInfo = hit; found = true; }
			return found;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
			=> Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(new Ray(start, end - start), out hit, (end - start).magnitude, layerMask);
		}

		// ---- Trigger messages ----
		// Unity sends trigger messages only when one of the two colliders has a Rigidbody. The game's trigger receivers (tokens, camera
		// triggers, zones, laps, portals) meet characters that src never gives a Rigidbody, so here any overlapping pair where at least one
		// collider is a trigger counts. Colliders on the same GameObject never pair. A pair whose collider is disabled,
		// deactivated or destroyed is dropped without OnTriggerExit, as in Unity.
		static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void StandInInit()
		{
			StandIn.BeforeUpdate += UpdateTriggers;
			StandIn.OnReset += () => { s_Touching.Clear(); s_Pressed = null; };
		}

		static void UpdateTriggers()
		{
			var cols = ActiveColliders();
			var shapes = new Collider.Shape[cols.Count];
			var valid = new bool[cols.Count];
			for (int i = 0; i < cols.Count; i++) valid[i] = cols[i].GetShape(out shapes[i]);
			var now = new HashSet<(Collider, Collider)>();
			var order = new List<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
			{
				if (!valid[i]) continue;
				for (int j = i + 1; j < cols.Count; j++)
				{
					if (!valid[j] || !(cols[i].isTrigger || cols[j].isTrigger)) continue;
					if (cols[i].gameObject == cols[j].gameObject) continue;
					if (!PhysicsShapes.Overlap(shapes[i], shapes[j])) continue;
					var pair = cols[i].GetInstanceID() < cols[j].GetInstanceID() ? (cols[i], cols[j]) : (cols[j], cols[i]);
					now.Add(pair);
					order.Add(pair);
				}
			}
			var messages = new List<(string, Collider, Collider)>();
			foreach (var pair in s_Touching)
				if (!now.Contains(pair) && IsLive(pair.Item1) && IsLive(pair.Item2)) messages.Add(("OnTriggerExit", pair.Item1, pair.Item2));
			foreach (var pair in order)
				messages.Add((s_Touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter", pair.Item1, pair.Item2));
			s_Touching = now;
			foreach (var (msg, a, b) in messages)
			{
				if (a != null && b != null) a.gameObject.SendMessage(msg, b, SendMessageOptions.DontRequireReceiver);
				if (a != null && b != null) b.gameObject.SendMessage(msg, a, SendMessageOptions.DontRequireReceiver);
			}
		}

		static bool IsLive(Collider c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

		// ---- OnMouse messages (called by Input on a tap) ----
		static Collider s_Pressed;

		internal static void StandInMouse(Vector2 screenPoint, bool down)
		{
			Collider over = null;
			Camera cam = Camera.main;
			RaycastHit hit;
			if (cam != null && Raycast(cam.ScreenPointToRay(screenPoint), out hit, cam.farClipPlane, cam.cullingMask & DefaultRaycastLayers))
				over = hit.collider;
			if (down)
			{
				s_Pressed = over;
				if (over != null) over.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
				return;
			}
			Collider pressed = s_Pressed;
			s_Pressed = null;
			if (pressed == null) return;
			pressed.gameObject.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
			if (pressed != null && over == pressed) pressed.gameObject.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
		}
	}
}
