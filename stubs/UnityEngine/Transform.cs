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
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS (localPosition, localRotation, localScale);
				return parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 TransformPoint (Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale (localScale, p);
			return parentTransform == null ? local : parentTransform.TransformPoint (local);
		}
		public Vector3 TransformPoint (float x, float y, float z) { return TransformPoint (new Vector3 (x, y, z)); }
		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 inParent = parentTransform == null ? p : parentTransform.InverseTransformPoint (p);
			return Divide (Quaternion.Inverse (localRotation) * (inParent - localPosition), localScale);
		}
		public Vector3 InverseTransformPoint (float x, float y, float z) { return InverseTransformPoint (new Vector3 (x, y, z)); }
		public Vector3 TransformDirection (Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection (Vector3 d) { return Quaternion.Inverse (rotation) * d; }
		public Vector3 TransformVector (Vector3 v)
		{
			Vector3 local = localRotation * Vector3.Scale (localScale, v);
			return parentTransform == null ? local : parentTransform.TransformVector (local);
		}
		public Vector3 InverseTransformVector (Vector3 v)
		{
			Vector3 inParent = parentTransform == null ? v : parentTransform.InverseTransformVector (v);
			return Divide (Quaternion.Inverse (localRotation) * inParent, localScale);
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
		public void Translate (Vector3 translation) { localPosition += localRotation * translation; }
		public void Translate (float x, float y, float z) { Translate (new Vector3 (x, y, z)); }
		public void Rotate (Vector3 eulers) { localRotation = localRotation * Quaternion.Euler (eulers); }
		public void Rotate (float x, float y, float z) { Rotate (new Vector3 (x, y, z)); }

		public Transform parent { get { return parentTransform; } set { SetParent (value, true); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }
		public int GetSiblingIndex () { return parentTransform == null ? 0 : parentTransform.children.IndexOf (this); }
		public void SetSiblingIndex (int index)
		{
			if (parentTransform == null)
				return;
			parentTransform.children.Remove (this);
			parentTransform.children.Insert (Mathf.Clamp (index, 0, parentTransform.children.Count), this);
		}
		public void SetAsLastSibling () { SetSiblingIndex (int.MaxValue); }
		public void SetAsFirstSibling () { SetSiblingIndex (0); }
		public bool IsChildOf (Transform other) { return this == other || (parentTransform != null && parentTransform.IsChildOf (other)); }
		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }
		public void DetachChildren () { foreach (Transform c in children.ToList ()) c.SetParent (null); }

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
		public Transform FindChild (string name) { return Find (name); }

		public void SetParent (Transform parent) { SetParent (parent, true); }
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
