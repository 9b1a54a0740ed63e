/*
 * Plain settings object holding the zoom limits, easing divisors and edge-buffer fraction that the
 * camera controller reads.
 */
using Sce.PlayStation.Core;

namespace TikiTerror.Camera
{
    public class GameCameraConfigVO
    {
        public float MaxZoomOut;
        public float MaxZoomIn;
        public float ZoomEase;
        public float TranslateEase;
        public Vector2 ContentEdgeBuffer;

        public GameCameraConfigVO()
        {
        }
    }
}
