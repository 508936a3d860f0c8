/*
 * Spawns a copy of spherePrefab where a finished touch or a left mouse release lands on the plane.
 * Update casts a ray from the screen point through the main camera, and only a hit on the plane's
 * transform spawns a sphere, with its z forced to 0.
 */
using UnityEngine;

public class DropController : MonoBehaviour {
    public GameObject spherePrefab;
    public Transform plane;

    // Update is called once per frame
    void Update ()
    {
        // While any touch exists, the mouse branch is skipped for that frame.
        if ( Input.touchCount > 0 ) 
        {
            // Each touch that ends this frame spawns its own sphere, so two fingers lifting
            // together give two spheres.
            foreach ( Touch touch in Input.touches )
            {
                if (touch.phase == TouchPhase.Ended)
                {
                    // Construct a ray from the current touch coordinates
                    Ray ray = Camera.main.ScreenPointToRay( touch.position );

                    RaycastHit hit;
                    
                    if ( Physics.Raycast( ray, out hit, Mathf.Infinity ) )
                    {
                        // Raycast reports the nearest hit, so a spawned sphere lying in front of
                        // the plane blocks placement there.
                        if ( hit.transform == plane )
                        {
                            // Place the sphere    
                            Instantiate( spherePrefab, new Vector3(hit.point.x, hit.point.y, 0.0f), Quaternion.identity );
                        }
                    }    
                }
            }
        }
        else
        {
            // Construct a ray from the current mouse coordinates
            if ( Input.touchCount == 0 && Input.GetMouseButtonUp( 0 ) ) 
            {
                // GetMouseButtonUp(0) is true only in the frame the left button is released, so
                // one click places one sphere.
                Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );

                RaycastHit hit;

                if ( Physics.Raycast( ray, out hit, Mathf.Infinity ) )
                {
                    if ( hit.transform == plane )
                    {
                        // Place the sphere    
                        Instantiate( spherePrefab, new Vector3(hit.point.x, hit.point.y, 0.0f), Quaternion.identity );
                    }
                }
            }
        } 
    }
}
