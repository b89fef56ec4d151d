// Stand-in for Unity's Transform, RectTransform and RectTransformUtility: a 2D layout of UI
// rectangles in screen pixels (origin at the bottom-left), computed as Unity lays out a canvas.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Lays out UI rectangles in 2D screen pixels: each RectTransform places its pivot from the
    /// parent's rect, its anchors and anchoredPosition, and Affine matrices chain rotation and
    /// scale from the root to give world positions.
    /// </summary>
    public static class Screen
    {
        /// <summary>
        /// Screen.width and Screen.height are fixed, assignable 1280x720 fields here; in Unity they
        /// are read-only and report the real screen.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = Vector3.one;
        internal float localAngle;

        public Transform parent => parentTransform;
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        /// <summary>Moves the object under parent, keeping its local layout; null puts it at the scene root.</summary>
        public void SetParent(Transform parent)
        {
            // Unity's SetParent(parent) keeps the world position by default; here the local layout
            // is kept instead.
            if (parentTransform != null) parentTransform.children.Remove(this);
            else SceneManager.rootObjects.Remove(gameObject);
            parentTransform = parent;
            if (parent != null) parent.children.Add(this);
            else SceneManager.rootObjects.Add(gameObject);
        }

        float ParentAngle => parentTransform == null ? 0 : parentTransform.eulerAngles.z;

        public Vector3 eulerAngles
        {
            get => new Vector3(0, 0, ((ParentAngle + localAngle) % 360 + 360) % 360);
            set => localAngle = value.z - ParentAngle;
        }

        public Quaternion rotation
        {
            get => new Quaternion(eulerAngles.z);
            set => localAngle = value.angle - ParentAngle;
        }

        /// <summary>World (screen) position of the pivot.</summary>
        public Vector3 position
        {
            get => WorldMatrix().Apply(Vector2.zero);
            // The cast means a Transform that is not a RectTransform throws here, unlike Unity.
            set => ((RectTransform)this).SetLocalPivot(ParentMatrix().Inverse().Apply(value));
        }

        internal Affine ParentMatrix() => parentTransform == null ? Affine.identity : parentTransform.WorldMatrix();

        internal Affine WorldMatrix()
        {
            Vector2 pivot = ((RectTransform)this).LocalPivot();
            return ParentMatrix().Times(Affine.Of(pivot, localAngle, localScale));
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition;

        Rect ParentRect => parent == null ? new Rect(0, 0, Screen.width, Screen.height) : ((RectTransform)parent).rect;

        /// <summary>The rectangle in its own space, whose origin is the pivot.</summary>
        public Rect rect
        {
            get
            {
                Rect parentRect = ParentRect;
                float width = parentRect.width * (anchorMax.x - anchorMin.x) + sizeDelta.x;
                float height = parentRect.height * (anchorMax.y - anchorMin.y) + sizeDelta.y;
                return new Rect(-pivot.x * width, -pivot.y * height, width, height);
            }
        }

        Vector2 AnchorReference()
        {
            Rect parentRect = ParentRect;
            Vector2 low = new Vector2(parentRect.xMin + parentRect.width * anchorMin.x, parentRect.yMin + parentRect.height * anchorMin.y);
            Vector2 high = new Vector2(parentRect.xMin + parentRect.width * anchorMax.x, parentRect.yMin + parentRect.height * anchorMax.y);
            return new Vector2(Mathf.Lerp(low.x, high.x, pivot.x), Mathf.Lerp(low.y, high.y, pivot.y));
        }

        internal Vector2 LocalPivot() => AnchorReference() + anchoredPosition;
        internal void SetLocalPivot(Vector2 local) => anchoredPosition = local - AnchorReference();

        /// <summary>The screen rectangle that holds the rect's four corners.</summary>
        public Rect GetScreenRect()
        {
            Affine world = WorldMatrix();
            Rect own = rect;
            float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
            foreach (Vector2 corner in new[] { own.min, own.max, new Vector2(own.xMin, own.yMax), new Vector2(own.xMax, own.yMin) })
            {
                Vector2 point = world.Apply(corner);
                xMin = Math.Min(xMin, point.x); yMin = Math.Min(yMin, point.y);
                xMax = Math.Max(xMax, point.x); yMax = Math.Max(yMax, point.y);
            }
            return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
        }

        internal void CopyLayout(RectTransform original)
        {
            anchorMin = original.anchorMin;
            anchorMax = original.anchorMax;
            pivot = original.pivot;
            sizeDelta = original.sizeDelta;
            anchoredPosition = original.anchoredPosition;
            localScale = original.localScale;
            localAngle = original.localAngle;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point in the rect's own space, from where the rect lies on screen.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera is ignored and true is always returned; Unity projects through a given
            // camera and can return false.
            localPoint = rect.WorldMatrix().Inverse().Apply(screenPoint);
            return true;
        }
    }

    /// <summary>A 2D affine map: x' = a x + c y + tx, y' = b x + d y + ty.</summary>
    internal struct Affine
    {
        float a, b, c, d, tx, ty;

        public static readonly Affine identity = new Affine { a = 1, d = 1 };

        public static Affine Of(Vector2 translation, float degrees, Vector3 scale)
        {
            float radians = degrees * Mathf.PI / 180f;
            float cos = (float)Math.Cos(radians), sin = (float)Math.Sin(radians);
            return new Affine { a = cos * scale.x, b = sin * scale.x, c = -sin * scale.y, d = cos * scale.y, tx = translation.x, ty = translation.y };
        }

        public Affine Times(Affine o) => new Affine
        {
            a = a * o.a + c * o.b, b = b * o.a + d * o.b,
            c = a * o.c + c * o.d, d = b * o.c + d * o.d,
            tx = a * o.tx + c * o.ty + tx, ty = b * o.tx + d * o.ty + ty
        };

        public Affine Inverse()
        {
            float det = a * d - b * c;
            return new Affine
            {
                a = d / det, b = -b / det, c = -c / det, d = a / det,
                tx = (c * ty - d * tx) / det, ty = (b * tx - a * ty) / det
            };
        }

        public Vector2 Apply(Vector2 p) => new Vector2(a * p.x + c * p.y + tx, b * p.x + d * p.y + ty);
    }
}
