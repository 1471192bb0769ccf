// Stand-in for the Unity engine (assembly UnityEngine), written from the project's callers:
// Camera, with the real projection math (perspective and orthographic) between world, viewport
// and screen points. Nothing is drawn: Render only clears the target texture to the background colour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		// the viewport in normalised target coordinates (origin bottom-left)
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public int cullingMask = -1;
		public float depth;
		public RenderTexture targetTexture;
		public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		float fixedAspect = -1f;

		// the first enabled camera tagged MainCamera
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
					if (c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (GameObject go in GameObject.all)
				{
					if (go.destroyed || !go.activeInHierarchy) continue;
					foreach (Component c in go.components)
						if (c is Camera && !c.destroyed && ((Camera)c).enabled) list.Add((Camera)c);
				}
				return list.ToArray();
			}
		}

		int TargetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		int TargetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		// the viewport in pixels of the target
		public Rect pixelRect
		{
			get
			{
				float w = TargetWidth, h = TargetHeight;
				float x0 = Mathf.Clamp01(rect.xMin), y0 = Mathf.Clamp01(rect.yMin), x1 = Mathf.Clamp01(rect.xMax), y1 = Mathf.Clamp01(rect.yMax);
				return Rect.MinMaxRect(x0 * w, y0 * h, x1 * w, y1 * h);
			}
			set
			{
				float w = TargetWidth, h = TargetHeight;
				rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
			}
		}

		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }

		public float aspect
		{
			get
			{
				if (fixedAspect > 0f) return fixedAspect;
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
			set { fixedAspect = value; }
		}

		public Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * transform.worldToLocalMatrix; }
		}

		public Matrix4x4 cameraToWorldMatrix
		{
			get { return transform.localToWorldMatrix * Matrix4x4.Scale(new Vector3(1f, 1f, -1f)); }
		}

		// x, y in 0..1 over the viewport; z the distance in front of the camera
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 v = worldToCameraMatrix.MultiplyPoint3x4(position);
			float depthAlong = -v.z;
			if (orthographic)
			{
				float h = orthographicSize, w = h * aspect;
				return new Vector3((v.x / w + 1f) * 0.5f, (v.y / h + 1f) * 0.5f, depthAlong);
			}
			float t = Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
			if (depthAlong == 0f) depthAlong = 1E-07f;
			float nx = v.x / (depthAlong * t * aspect), ny = v.y / (depthAlong * t);
			return new Vector3((nx + 1f) * 0.5f, (ny + 1f) * 0.5f, -v.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float nx = position.x * 2f - 1f, ny = position.y * 2f - 1f, z = position.z;
			Vector3 v;
			if (orthographic)
			{
				float h = orthographicSize, w = h * aspect;
				v = new Vector3(nx * w, ny * h, -z);
			}
			else
			{
				float t = Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
				v = new Vector3(nx * z * t * aspect, ny * z * t, -z);
			}
			return cameraToWorldMatrix.MultiplyPoint3x4(v);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.width != 0f ? (position.x - p.x) / p.width : 0f, p.height != 0f ? (position.y - p.y) / p.height : 0f, position.z);
		}

		// screen pixels, origin bottom-left; z the distance in front of the camera
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		// from the near plane through the point
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			if (orthographic) return new Ray(near, transform.forward);
			return new Ray(near, near - transform.position);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}

		public void Render()
		{
			// Unity draws the scene into the target texture or onto the screen. This stub draws
			// nothing and ignores cullingMask and depth. It changes pixels only when a target
			// texture is set and clearFlags is SolidColor (or Color, the same value). With no
			// target, or with Skybox, Depth or Nothing, it does nothing.
			if (targetTexture != null && clearFlags == CameraClearFlags.SolidColor)
				PixelOps.Fill(targetTexture.Pixels, backgroundColor);
		}
	}
}
