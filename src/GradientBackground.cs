using UnityEngine;

/// <summary>
/// The camera's gradient background; Level only holds a reference to it (cameraGradient).
/// </summary>
public class GradientBackground : MonoBehaviour {
}
