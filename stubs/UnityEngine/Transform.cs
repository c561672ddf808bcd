// Stand-in for UnityEngine.Transform: the parent/child tree and local and world position,
// rotation and scale through the parent chain.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint (localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler (value); } }
		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale (parentTransform.lossyScale, localScale); }
		}

		public Vector3 TransformPoint (Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale (localScale, p);
			return parentTransform == null ? local : parentTransform.TransformPoint (local);
		}
		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 inParent = parentTransform == null ? p : parentTransform.InverseTransformPoint (p);
			return Divide (Quaternion.Inverse (localRotation) * (inParent - localPosition), localScale);
		}
		static Vector3 Divide (Vector3 v, Vector3 s)
		{
			return new Vector3 (s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		public void SetPositionAndRotation (Vector3 position, Quaternion rotation)
		{
			this.position = position;
			this.rotation = rotation;
		}

		public Transform parent { get { return parentTransform; } set { SetParent (value, true); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }
		public void SetSiblingIndex (int index)
		{
			// A root transform keeps its place here, while Unity changes the order of the scene's
			// root objects.
			if (parentTransform == null)
				return;
			parentTransform.children.Remove (this);
			parentTransform.children.Insert (Mathf.Clamp (index, 0, parentTransform.children.Count), this);
		}
		public void SetAsLastSibling () { SetSiblingIndex (int.MaxValue); }
		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }

		/// <summary>A child by name, or a path "A/B" below this transform; inactive ones too.</summary>
		public Transform Find (string name)
		{
			Transform t = this;
			foreach (string part in name.Split ('/'))
			{
				t = t.children.FirstOrDefault (c => c.name == part && !c.destroyed);
				if (t == null)
					return null;
			}
			return t;
		}

		public void SetParent (Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentTransform)
				return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;
			parentTransform?.children.Remove (this);
			parentTransform = newParent;
			newParent?.children.Add (this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				localScale = newParent == null ? scale : Divide (scale, newParent.lossyScale);
			}
			Engine.Activate (gameObject, was);
		}
	}
}
