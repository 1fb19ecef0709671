// Stand-in for the renderer's image effects: empty components, as nothing is rendered here.
using UnityEngine;

public class FastBloom : MonoBehaviour { }
public class Bloom : MonoBehaviour { }
public class DepthOfField34 : MonoBehaviour { }
public class BloomAndLensFlares : MonoBehaviour { }
public class DepthOfFieldScatter : MonoBehaviour { }
