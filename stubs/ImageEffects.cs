// Stand-ins for Unity's Standard Assets image effects (namespace UnityStandardAssets.ImageEffects):
// renderer effects that are not rebuilt. Their `enabled` is all the game touches.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Antialiasing : Behaviour { }
    public class VignetteAndChromaticAberration : Behaviour { }
    public class BloomAndFlares : Behaviour { }
    public class ScreenSpaceAmbientObscurance : Behaviour { }
    public class DepthOfField : Behaviour { }
}
