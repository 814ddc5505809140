/*
 * Keeps the camera at a fixed offset from the player and runs two scripted moves. When
 * camera_pose_freeze is cleared without game_over, it orbits the player 90 degrees about the
 * vertical axis. It then slides 6 units along z, stores a new offset and resumes following. When
 * game_over is set, it glides to a fixed end point and then starts the Fade on the same object.
 */
using UnityEngine;

public class camearaChase : MonoBehaviour
{
    public GameObject player;
    private Vector3 offset;
    private Vector3 init;
    private Quaternion init_pose;
    public bool camera_pose_freeze = true;
    public float rotation_record = 0f;
    private Fade fade;
    public float x_max = 29f;
    public Vector3 position_after_rotation = new Vector3(71.7f,24.4f,-8.1f);
    private Vector3 end_position = new Vector3(65.76f,53.06f,105.74f);
    private Vector3 campos_after_rot;
    private bool cam_trans =false;
    [HideInInspector] //hide var below in inspector
    public bool game_over = false;
    // Start is called before the first frame update
    void Start()
    {
        init_pose = this.transform.rotation;
        init = this.transform.position;
        offset = init - player.transform.position;
        fade = GetComponent<Fade>(); 
    }

    // Update is called once per frame
    void Update()
    {
        if(!cam_trans) {
            if(!camera_pose_freeze &&(!game_over)) {
                this.transform.RotateAround(player.transform.position , Vector3.up, -30 * Time.deltaTime);
                // rotation_record tracks the turn at 30 degrees per second, so the orbit takes
                // about 3 seconds; gameControl and LateUpdate read it to know the turn is done.
                rotation_record += 30 * Time.deltaTime;
                if (rotation_record >= 90f) {
                    cam_trans = true;
                    // The slide target is 6 units further along world z from where the orbit
                    // ended.
                    campos_after_rot = new Vector3(this.transform.position.x,this.transform.position.y,this.transform.position.z + 6);
                }
            }
        }
        else {
            this.transform.position = Vector3.MoveTowards(this.transform.position, campos_after_rot, 20f*Time.deltaTime);
            if(Vector3.Distance(this.transform.position ,campos_after_rot)<0.01f) {
               cam_trans = false;
               camera_pose_freeze = true;
               // The offset is captured again after the turn, so following resumes from the new
               // viewpoint.
               offset = this.transform.position - player.transform.position;
            }
        }
        if(game_over) {
            Debug.Log(this.transform.position);
            // Moves 1 unit per second; once within 0.01, the fade is triggered every frame.
            this.transform.position = Vector3.MoveTowards(this.transform.position, end_position, 1f*Time.deltaTime);
            if(Vector3.Distance(this.transform.position, end_position) <= 0.01f)
            {
                fade.BackGroundControl();
            }
        }
        

    }
    void LateUpdate() {
        if(camera_pose_freeze) {
            this.transform.position = player.transform.position + offset;
            float tmp_x = this.transform.position.x;
            // Until the turn completes, the camera's x is clamped to at most x_max while
            // following.
            if(rotation_record < 90f) {
                tmp_x = Mathf.Min(tmp_x , x_max);
            }
            
            this.transform.position = new Vector3(tmp_x , this.transform.position.y , this.transform.position.z);
        }
    }
}
