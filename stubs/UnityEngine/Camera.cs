// Stand-in for Unity 4's UnityEngine.Camera and Screen: orthographic and perspective projection over a 1280x720 screen; Render draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1280x720 in this stub, while Unity reports the actual screen
        /// or window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public class Camera : Behaviour
    {
        public float depth, orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
        public bool orthographic;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture;
        public Rect rect = new Rect(0, 0, 1, 1);
        float fixedAspect = -1f;

        public static Camera main
        {
            get { foreach (Camera c in allCameras) if (c.go.tag == "MainCamera") return c; return null; }
        }
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> l = new List<Camera>();
                foreach (Object o in Engine.Live(typeof(Camera))) if (((Camera)o).on) l.Add((Camera)o);
                return l.ToArray();
            }
        }
        public static int allCamerasCount { get { return allCameras.Length; } }

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture ? targetTexture.width : Screen.width, h = targetTexture ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
        }
        public float pixelWidth { get { return pixelRect.width; } }
        public float pixelHeight { get { return pixelRect.height; } }
        public float aspect
        {
            get { Rect r = pixelRect; return fixedAspect > 0 ? fixedAspect : r.height > 0 ? r.width / r.height : 1f; }
            set { fixedAspect = value; }
        }
        public void ResetAspect() { fixedAspect = -1f; }

        float HalfHeight(float z) { return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * z; }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float hh = HalfHeight(v.z), hw = hh * aspect;
            return new Vector3((v.x / hw + 1f) / 2f, (v.y / hh + 1f) / 2f, v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            float hh = HalfHeight(p.z), hw = hh * aspect;
            return transform.position + transform.rotation * new Vector3((p.x * 2f - 1f) * hw, (p.y * 2f - 1f) * hh, p.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 p) { Rect r = pixelRect; return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
        public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
        public Ray ViewportPointToRay(Vector3 p)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            return new Ray(near, orthographic ? transform.forward : near - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }

        public void CopyFrom(Camera other)
        {
            depth = other.depth; orthographicSize = other.orthographicSize; fieldOfView = other.fieldOfView;
            nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane; orthographic = other.orthographic;
            cullingMask = other.cullingMask; backgroundColor = other.backgroundColor; targetTexture = other.targetTexture;
            rect = other.rect; fixedAspect = other.fixedAspect;
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
        }
        /// <summary>
        /// Render draws nothing in this stub, while Unity renders the camera's view at once, into
        /// targetTexture when one is set.
        /// </summary>
        public void Render() { }
    }
}
