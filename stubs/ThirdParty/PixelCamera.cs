// Stand-in for the Rotorz PixelCameraKit asset: the main camera's PixelCamera tells the size of
// the view in world units.
using UnityEngine;

namespace Rotorz.PixelCameraKit
{
    public class PixelCamera : MonoBehaviour
    {
        public static PixelCamera MainInstance => Camera.main?.GetComponent<PixelCamera>();

        public Vector2 ViewportSizeInWorld
        {
            get
            {
                Camera camera = GetComponent<Camera>();
                return new Vector2(2f * camera.orthographicSize * camera.aspect, 2f * camera.orthographicSize);
            }
        }
    }
}
