using UnityEngine;

/// <summary>
/// Sits on the main camera; GameController moves the camera itself.
/// </summary>
public class CameraController : MonoBehaviour {
}
