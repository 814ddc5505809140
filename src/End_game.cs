/*
 * Ends a run when the object named Player_cube enters this trigger, and reloads Stage01 whenever R
 * is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class End_game : MonoBehaviour
{
    public PlayerController playerController;
    public camearaChase cam;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown("r"))
        {
            SceneManager.LoadScene("Stage01"); 
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Player_cube" )
        {
            // Freeze stops mouse input and turns off the collider and gravity; the next two lines
            // turn them back on, so the cube keeps falling with rotation locked, and with autobed
            // set it is also pulled toward endPos.
            playerController.Freeze();
            playerController.GetComponent<Collider>().enabled = true;
            playerController.GetComponent<Rigidbody>().useGravity = true;
            // game_over starts the camera's glide that ends in the fade, and clearing
            // camera_pose_freeze stops LateUpdate from snapping the camera to the player.
            cam.game_over = true;
            cam.camera_pose_freeze = false;
        }
    }
}
