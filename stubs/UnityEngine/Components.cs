// A plain stand-in of the Unity engine (not the engine): meshes, renderers, physics bodies, audio, user interface.
namespace UnityEngine {
	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public Color[] colors = new Color[0];
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class Material : Object {
		public Color color = Color.white;
	}

	// Its mesh is taken as a unit cube, scaled by the object's localScale.
	public class Renderer : Component {
		public Material material = new Material();

		public Bounds bounds {
			get { return new Bounds(transform.position, transform.localScale); }
		}
	}

	public class MeshRenderer : Renderer { }

	// A box the size of the object's localScale; the host sends the messages of its overlaps.
	public class Collider : Component {
		public bool isTrigger;

		/// <summary>
		/// These bounds ignore rotation and the parents' scale; Unity's world bounds take both.
		/// </summary>
		public Bounds bounds {
			get { return new Bounds(transform.position, transform.localScale); }
		}

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t; t = t.parent) {
					if (t.GetComponent<Rigidbody>()) return t.GetComponent<Rigidbody>();
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider { }

	public class Collision {
		public Collider collider;
	}

	// No forces: whoever plays the engine's physics sets the velocity and moves the body.
	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	public class WheelCollider : Component {
		public float motorTorque;

		public void GetWorldPose(out Vector3 pos, out Quaternion quat) {
			pos = transform.position;
			quat = transform.rotation;
		}
	}

	public class ConfigurableJoint : Component {
		public Vector3 anchor, connectedAnchor;
		public bool autoConfigureConnectedAnchor = true;
		public Rigidbody connectedBody;
	}

	public class AudioClip : Object { }

	// Plays nothing: it keeps whether it is playing.
	public class AudioSource : Behaviour {
		public bool playOnAwake = true;
		public AudioClip clip;
		public float spatialBlend;
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
		}
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour {
		public Color color = Color.white;
	}

	public class Text : Behaviour {
		public string text = "";
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData { }

	public interface IPointerClickHandler {
		void OnPointerClick(PointerEventData eventData);
	}
}
