// Stand-in for Unity's UnityEngine.Camera: the projection between screen pixels and the world, orthographic
// or perspective, from the camera's transform and the screen size. Nothing is rendered.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public bool orthographic { get; set; }

        /// <summary>Half the height of the view in world units, when orthographic.</summary>
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The vertical field of view in degrees, when perspective.</summary>
        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

        public RenderTexture targetTexture { get; set; }

        /// <summary>The first enabled camera of the scene tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.all)
                {
                    if (go.CompareTag("MainCamera") && go.Live)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled)
                            return c;
                    }
                }
                return null;
            }
        }

        /// <summary>Half the width and height of the view at the given distance in front of the camera.</summary>
        void HalfView(float distance, out float halfWidth, out float halfHeight)
        {
            halfHeight = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360.0) * distance;
            halfWidth = halfHeight * PixelWidth / PixelHeight;
        }

        /// <summary>The size of what the camera renders to: its target texture, else the screen.</summary>
        int PixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        int PixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        /// <summary>A screen point (pixels from the bottom left, z the distance in front of the camera) in the world.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfWidth, halfHeight;
            HalfView(position.z, out halfWidth, out halfHeight);
            Vector3 local = new Vector3((position.x / PixelWidth * 2f - 1f) * halfWidth, (position.y / PixelHeight * 2f - 1f) * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfWidth, halfHeight;
            HalfView(local.z, out halfWidth, out halfHeight);
            return new Vector3((local.x / halfWidth + 1f) * 0.5f * PixelWidth, (local.y / halfHeight + 1f) * 0.5f * PixelHeight, local.z);
        }

        /// <summary>The ray from the near plane through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 direction = orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, direction);
        }

        public void Render()
        {
        }
    }
}
