using System.Collections.Generic;
using UnityEngine;

namespace BibleQuizHost {

	// The host's part of the three scenes: the objects that carry the game's scripts, with the
	// public fields a Unity scene would set as blank placeholders. Everything else a script finds
	// by name is made blank by the engine stand-in. Also the race path's triggers.
	public static class Scenes {

		public static void Register () {
			Engine.RegisterScene ("Intro", BuildIntro);
			Engine.RegisterScene ("Menu", BuildMenu);
			Engine.RegisterScene ("Play", BuildPlay);
			Engine.FrameEnded -= Triggers.Check;
			Engine.FrameEnded += Triggers.Check;
			Engine.FrameEnded -= ClipCurves;
			Engine.FrameEnded += ClipCurves;
		}

		// What the scene's clips (not rebuilt) do to a button the scripts rely on: played forwards the
		// clip brings the button in and turns its collider on, played backwards it takes it away.
		static readonly (string button, string clip)[] Buttons = {
			("Dugme veliko play", "VelikoPlayDugme"),
		};

		static void ClipCurves () {
			foreach (var b in Buttons) {
				GameObject go = Engine.FindExisting (b.button);
				if (go == null) continue;
				Animation anim = go.GetComponent<Animation> ();
				if (anim.IsPlaying (b.clip)) go.GetComponent<Collider> ().enabled = anim [b.clip].speed > 0;
			}
		}

		static GameObject Make (string name, Transform parent = null) {
			GameObject go = new GameObject (name);
			if (parent != null) go.transform.parent = parent;
			return go;
		}

		// "Intro" carries LoadMenu and its own camera; it outlives the scene loads it starts.
		static void KeepIntro () {
			if (Engine.FindExisting ("Intro") != null) return;
			GameObject intro = Make ("Intro");
			Make ("Camera", intro.transform).AddComponent<Camera> ();
			intro.AddComponent<LoadMenu> ();
			Object.DontDestroyOnLoad (intro);
		}

		static void KeepFacebookManager () {
			if (Engine.FindExisting ("FacebookManager") == null) {
				Make ("FacebookManager").AddComponent<FacebookManager> ();
			}
		}

		static void MainCamera () {
			Make ("Main Camera").AddComponent<Camera> ();
		}

		public static void BuildIntro () {
			KeepIntro ();
			MainCamera ();
			Make ("Jezici").AddComponent<JeziciAnimacije> ().soundsHolder = Make ("SoundsHolder");
		}

		public static void BuildMenu () {
			KeepIntro ();
			GameObject camera = Make ("Main Camera");
			camera.AddComponent<Camera> ();
			camera.AddComponent<MenuScript> ();
			KeepFacebookManager ();
			Make ("Karakter telo").AddComponent<KarakterAnimacije> ();
			Make ("Inapp kolca", Make ("Inapp holder").transform).AddComponent<IdleCica> ();
			Make ("Loading").AddComponent<LoadingStart> ();
		}

		public static void BuildPlay () {
			KeepIntro ();
			KeepFacebookManager ();
			// the store object the language screen leaves behind (JeziciAnimacije.Awake)
			if (Engine.FindExisting ("StartUpGameObject(Clone)") == null) {
				Object.DontDestroyOnLoad (Object.Instantiate (Resources.Load ("StartUpGameObject") as GameObject));
			}
			Triggers.Cars.Clear ();
			for (int i = 1; i <= 4; i++) {
				GameObject carrier = Make (i == 1 ? "Nosi animaciju Putanje" : "Nosi animaciju Putanje" + i);
				GameObject car = Make (i == 1 ? "auto1" : "player" + i, carrier.transform);
				car.transform.localPosition = new Vector3 (2f * i, 0, 10); // side by side on the start line, where the camera can look
				Transform body = Make ("telo", car.transform).transform;
				GameObject wheels = Make ("kolca", body);
				AuticScript autic = car.AddComponent<AuticScript> ();
				autic.cikica = Make ("cikica", wheels.transform);
				autic.brodic = Make ("brodic", wheels.transform);
				autic.brodic.SetActive (false); // the boat shows only on water
				wheels.AddComponent<KolcaScript> ();
				Triggers.Cars.Add (carrier);
			}
			GameObject follow = Make ("follow");
			follow.AddComponent<FollowScript> ();
			GameObject par1 = Make ("par1");
			GameObject playCamera = Make ("Camera", Make ("holder", par1.transform).transform);
			playCamera.AddComponent<Camera> ().enabled = false;
			CameraScript cameraScript = par1.AddComponent<CameraScript> ();
			cameraScript.follow = follow;
			cameraScript.zoomToWhere = Make ("zoomToWhere");
			cameraScript.plejer = Triggers.Cars [0].transform.GetChild (0).gameObject;

			GameObject camera = Make ("Main Camera");
			camera.AddComponent<Camera> ();
			Transform odgovor = Make ("Odgovor", camera.transform).transform;
			for (int i = 1; i <= 4; i++) {
				Make ("pitanje", Make ("odgovor", Make ("Odgovor " + i, odgovor).transform).transform);
			}
			Triggers.Build ();
			Make ("Dugme veliko play").GetComponent<Collider> ().enabled = false; // away until "VelikoPlayDugme" brings it in
			// parents the scripts reach through transform.parent
			Transform markers = Make ("Dugmici pozicija igraca").transform;
			foreach (string marker in new[] { "Plane11", "Plane64", "Plane65", "Plane66" }) Make (marker, markers);
			Make ("Dugme pauza", Make ("holderPauza").transform);
			Make ("Tutorial text", Make ("Tutorial holder").transform);
			camera.AddComponent<XMLParser> ();
			Manager manager = camera.AddComponent<Manager> ();
			manager.powerOn = new Material ("powerOn");
			manager.powerOff = new Material ("powerOff");
			manager.PitanjaFont = new Font ();
			manager.JosJedanFont = new Font ();
			manager.otherFont = new Font ();
			manager.stop = Make ("stop mesh").AddComponent<MeshFilter> ();
			manager.speed = Make ("speed mesh").AddComponent<MeshFilter> ();
			manager.slow = Make ("slow mesh").AddComponent<MeshFilter> ();
			manager.token = Make ("token mesh").AddComponent<MeshFilter> ();
			manager.remov = Make ("remove mesh").AddComponent<MeshFilter> ();
			manager.shortcut = Make ("shortcut mesh").AddComponent<MeshFilter> ();
			Make ("GetJarReciverManager").AddComponent<GetJarReciverManager> ();
			Make ("FPS").AddComponent<HUDFPS> ();
			Make ("Particles").AddComponent<ParticleSystemTimeScaleZero> ();
		}
	}

	// The race path's triggers: when a car, moving along "Animacija Putanje", crosses one of these
	// frames, its AuticScript gets OnTriggerEnter with the trigger's collider (when that collider is
	// enabled); when a "PrecicaN" shortcut clip reaches its end, it gets "EndPrecica".
	// No trigger stands in the stretches a shortcut skips (261-362, 720-957, 1111-1292, 2000-2158).
	public static class Triggers {

		public static readonly (string name, float frame)[] Path = {
			("Kompas1", 150), ("Precica1", 261), ("Zeton1", 450), ("Kazino", 560), ("Brodic", 600),
			("Precica2", 720), ("Precica3", 1111), ("Kompas2", 1400), ("Avionce", 1450), ("Zeton2", 1600),
			("Precica4", 2000), ("Voz", 2200), ("Kompas3", 2300), ("Zeton3", 2450), ("Kola", 2600), ("Kraj", 2748),
		};

		public static readonly List<GameObject> Cars = new List<GameObject> ();
		static readonly Dictionary<string, Collider> colliders = new Dictionary<string, Collider> ();
		static readonly Dictionary<(GameObject, string), float> last = new Dictionary<(GameObject, string), float> ();

		public static void Build () {
			colliders.Clear ();
			last.Clear ();
			GameObject kompasHolder = new GameObject ("kompasHolder");
			foreach (var t in Path) {
				GameObject go = new GameObject (t.name);
				if (t.name.StartsWith ("Kompas")) go.transform.parent = kompasHolder.transform;
				if (t.name == "Kraj") go.transform.position = new Vector3 (0, 0, 100); // the finish, where LookAtEnd turns the camera
				colliders [t.name] = go.AddComponent<BoxCollider> ();
			}
			colliders ["EndPrecica"] = new GameObject ("EndPrecica").AddComponent<BoxCollider> ();
		}

		static bool Crossed (GameObject carrier, string clip, float now, out float before) {
			bool known = last.TryGetValue ((carrier, clip), out before);
			last [(carrier, clip)] = now;
			return known && now > before;
		}

		static void Enter (GameObject carrier, string trigger) {
			Collider c = colliders [trigger];
			if (c != null && c.gameObject.activeSelf && c.enabled) {
				carrier.transform.GetChild (0).gameObject.SendMessage ("OnTriggerEnter", c);
			}
		}

		public static void Check () {
			if (Application.loadedLevelName != "Play") return;
			foreach (GameObject carrier in Cars) {
				if (carrier == null) continue;
				Animation anim = carrier.GetComponent<Animation> ();
				float before;
				if (anim.IsPlaying ("Animacija Putanje")) {
					float now = anim ["Animacija Putanje"].normalizedTime * 2748f;
					if (Crossed (carrier, "Animacija Putanje", now, out before)) {
						foreach (var t in Path) {
							if (before < t.frame && t.frame <= now) Enter (carrier, t.name);
						}
					}
				}
				for (int n = 1; n <= 4; n++) {
					string clip = "Precica" + n;
					if (anim.IsPlaying (clip) && Crossed (carrier, clip, anim [clip].normalizedTime, out before) && before < 1f && anim [clip].normalizedTime >= 1f) {
						Enter (carrier, "EndPrecica");
					}
				}
			}
		}
	}
}
