// Stand-in for the Standard Assets image-effect base (no rendering).
using UnityEngine;

public class ImageEffectBase : MonoBehaviour { }
