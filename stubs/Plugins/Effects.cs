// Stand-ins for the renderers that the scripts only switch on and off: the camera's image effects
// (Tonemapping, SSAOEffectDepthCutoff, BloomAndLensFlares, DesaturateEffect,
// AntialiasingAsPostEffect) and the scythe's WeaponTrail. Nothing is drawn.
using UnityEngine;

public class Tonemapping : MonoBehaviour { }
public class SSAOEffectDepthCutoff : MonoBehaviour { }
public class BloomAndLensFlares : MonoBehaviour { }
public class DesaturateEffect : MonoBehaviour { }
public class AntialiasingAsPostEffect : MonoBehaviour { }
public class WeaponTrail : MonoBehaviour { }
