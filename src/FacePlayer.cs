/*
 * Turns the object to face the main camera every frame. After DoMove, if the pointer ray hit this
 * object, the object also follows the Daydream pointer at a set distance until StopMove is called.
 */
using UnityEngine;
using GoogleVR.HelloVR;

public class FacePlayer : MonoBehaviour {

    public float m_fMoveSpeed;

    private Vector3 m_kOldPos;
    private bool m_MoveMode;
    private float m_fDistance;
        
	// Use this for initialization
	void Start () {
      
    }
	
    // Update is called once per frame
    void Update()
    {
        // LookRotation points the object's forward axis at the camera, and the extra 180° turn
        // about Y flips it to face the other way.
        transform.rotation = Quaternion.LookRotation(Camera.main.transform.position - transform.position) * Quaternion.Euler(0, 180, 0);
        if (m_MoveMode)
        {
            Vector3 pos = GvrPointerInputModule.Pointer.GetPointAlongPointer(m_fDistance);
          
            transform.position = pos;
            Vector2 touch = GvrPointerInputModule.Pointer.TouchPos;
            // Touching the top of the pad pulls the object closer and touching the bottom pushes
            // it away, by m_fMoveSpeed each frame. At distance 495 with speed 10, a bottom touch
            // gives 505, which the clamp brings back to 500.
            if (touch.y > 0.7f)
            {
                m_fDistance -= m_fMoveSpeed;
            }
            if (touch.y < 0.3f)
            {
                m_fDistance += m_fMoveSpeed;
            }
            m_fDistance = Mathf.Clamp(m_fDistance, 150, 500);
        }
    
    }

    public void DoMove()
    {
        m_kOldPos = GvrPointerInputModule.Pointer.PointerTransform.position;
        // Starts from the current distance, so the object does not jump along the ray when moving
        // begins, unless that distance is outside 150–500.
        m_fDistance = Vector3.Distance(transform.position, m_kOldPos);
    
        // The check compares object names, so any object with the same name also enables moving.
        if (GvrPointerInputModule.CurrentRaycastResult.gameObject.name == gameObject.name)
        {
            m_MoveMode = true;
        }
    }

    public void StopMove()
    {
        m_MoveMode = false;
    }
}
