// Stand-ins for namespaces the game's scripts import but use nothing from (tweening, camera
// animation, sound, tween and store assets, and Unity's ads). Each only needs to exist.
namespace DG.Tweening { public static class Marker { } }
namespace JaldeVia.CameraAnimations { public static class Marker { } }
namespace Play.Sound { public static class Marker { } }
namespace Pixelplacement { public static class Marker { } }
namespace Stores { public static class Marker { } }
namespace UnityEngine.Advertisements { public static class Marker { } }
