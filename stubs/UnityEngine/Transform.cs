// Stand-in for the Unity engine: Transform (hierarchy, world and local placement) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		[NoCopy] internal Transform _parent;
		[NoCopy] internal List<Transform> children = new List<Transform>();
		[NoCopy] Vector3 _localPosition;
		[NoCopy] Quaternion _localRotation = Quaternion.identity;
		[NoCopy] Vector3 _localScale = Vector3.one;

		internal void CopyTransform(Transform o) {
			_localPosition = o._localPosition; _localRotation = o._localRotation; _localScale = o._localScale;
			_parent = o._parent; children = o.children;
			if (_parent != null) _parent.children[_parent.children.IndexOf(o)] = this;
			foreach (Transform c in children) c._parent = this;
		}

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value.Normal(); } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
		public Vector3 lossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }

		public Vector3 position {
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { Quaternion q = value.Normal(); _localRotation = _parent == null ? q : (Quaternion.Inverse(_parent.rotation) * q).Normal(); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 TransformPoint(Vector3 p) { return rotation * Vector3.Scale(lossyScale, p) + position; }
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		public Transform parent { get { return _parent; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays) {
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) {
				position = pos; rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				_localScale = new Vector3(ps.x == 0 ? scale.x : scale.x / ps.x, ps.y == 0 ? scale.y : scale.y / ps.y, ps.z == 0 ? scale.z : scale.z / ps.z);
			}
			if (!wasActive && gameObject.activeInHierarchy) Engine.Activate(gameObject);
			else if (wasActive && !gameObject.activeInHierarchy) Engine.Deactivate(gameObject);
		}
		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		/// <summary>
		/// Only direct children are searched, by exact name, unlike Unity, where a name with '/' is
		/// followed as a path.
		/// </summary>
		public Transform Find(string n) { return children.Find(c => c.name == n); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void Translate(Vector3 v) { position += rotation * v; }
		public void Rotate(Vector3 euler) { localRotation = _localRotation * Quaternion.Euler(euler); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta = new Vector2(100, 100);
		/// <summary>
		/// The rect is always centred on the pivot and sized by sizeDelta alone, unlike Unity,
		/// where anchors and pivot also set it.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
	}
}
