using UnityEngine;

/// <summary>
/// Keeps the object's facing aligned with the camera's rotation instead of pointing at the camera
/// position.
/// </summary>
public class Billboard : MonoBehaviour {
  private Camera m_Camera;

  // Use this for initialization
  public void Start() {
    m_Camera = Camera.main;
  }

  // Update is called once per frame
  public void Update() {
    // Uses the camera's up vector as well, so sprites also follow camera roll.
    transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.forward,
        m_Camera.transform.rotation * Vector3.up);
  }
}
