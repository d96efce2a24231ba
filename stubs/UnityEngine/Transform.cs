// A stand-in for Unity's engine (not the game's code): Transform and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentT; } }
		public int childCount { get { return children.Count; } }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 world = position;
			siblings().Remove(this);
			parentT = p;
			if (p != null || !gameObject.asset) siblings().Add(this);
			if (worldPositionStays) position = world;
			PlayerLoop.AwakeTree(gameObject);
		}
		List<Transform> siblings() { return parentT == null ? PlayerLoop.roots : parentT.children; }

		/// <summary>The world position: the parent's plus the local one.</summary>
		public Vector3 position
		{
			// Unity also applies the parent's rotation and scale to the world position; this stub
			// does not.
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}

		public void Translate(Vector3 v) { localPosition = localPosition + v; }

		public Transform FindChild(string name)
		{
			foreach (Transform c in children)
			{
				if (c.gameObject.name == name) return c;
			}
			return null;
		}

		public int GetSiblingIndex() { return siblings().IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			List<Transform> list = siblings();
			list.Remove(this);
			list.Insert(System.Math.Clamp(index, 0, list.Count), this);
		}
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}
