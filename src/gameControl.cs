/*
 * A trigger zone that either stops the player or, with fold_trigger set, runs the plane change. A
 * fold freezes the player and waits for Q. Q starts the camera orbit and turns the cube -90
 * degrees about y. Once the camera has turned 90 degrees and resumed following, gravity returns,
 * movement is limited to the y-z plane and PlayerController is unfrozen into its y-z mode.
 */
using UnityEngine;

public class gameControl : MonoBehaviour
{
    public bool fold_trigger = false;
    public PlayerController playerController;
    public PlayerCube playerCube;
    public camearaChase cam;
    public float x_offset = 0f;
    private bool is_rotated = false;
    private bool waiting_for_rotation = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (waiting_for_rotation)
        {
            // Velocity is zeroed every frame while waiting, so the cube holds in place until Q.
            playerCube.GetComponent<Rigidbody>().velocity = Vector3.zero;
            if (Input.GetKeyDown("q"))
            {
                cam.camera_pose_freeze = false;
                Rigidbody player_cube_rigidbody = playerCube.GetComponent<Rigidbody>();
                player_cube_rigidbody.useGravity = false;
                player_cube_rigidbody.freezeRotation = true;
                playerCube.transform.rotation = Quaternion.identity;
                playerCube.transform.Rotate(0f, -90f, 0f);
                is_rotated = true;
                waiting_for_rotation = false;
                // Disabling this trigger keeps the player from entering the fold again.
                this.gameObject.GetComponent<Collider>().enabled = false;
            }
        }
        else if(cam.camera_pose_freeze == true)
        {
            // True every frame once the camera has finished its 90 degree turn and resumed
            // following, so the settings below are applied again each frame from then on.
            if(cam.rotation_record >= 90f)
            {
                Rigidbody player_cube_rigidbody = playerCube.GetComponent<Rigidbody>();
                player_cube_rigidbody.useGravity = true;
                player_cube_rigidbody.freezeRotation = false;
                player_cube_rigidbody.constraints = RigidbodyConstraints.None;
                // The second assignment replaces the first: x position and rotation about x and y
                // stay locked, leaving motion in y-z and spin about z.
                player_cube_rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
                playerController.Unfreeze();
                playerController.autobed = true;
            }  
        }
    }
    void OnTriggerEnter(Collider other)
    {
        Collider collider = other.gameObject.GetComponent<Collider>();
        // Either player object counts.
        if (collider.gameObject.name == "Player" || collider.gameObject.name == "Player_cube")
        {
            if (fold_trigger)
            {
                playerCube.GetComponent<Rigidbody>().velocity = Vector3.zero;
                waiting_for_rotation = true;
                // Passing true makes Freeze leave the collider, gravity and rotation alone.
                playerController.Freeze(fold_trigger);
            }
            else
            {
                Rigidbody rigidbody = other.gameObject.GetComponent<Rigidbody>();

                // Without a fold, x and y speed drop to a fifth and z speed to zero. The entering
                // collider's material then loses its bounce and two thirds of its dynamic friction
                // before the player freezes.
                rigidbody.velocity = new Vector3(rigidbody.velocity.x / 5, rigidbody.velocity.y / 5, 0);
                collider.material.bounciness = 0;
                collider.material.dynamicFriction /= 3;



                playerController.Freeze();
            }
        }
    }


}
