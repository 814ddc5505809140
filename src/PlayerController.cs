/*
 * Drives the player as a drag-and-release launcher. A mouse press records a world point, and
 * dragging lays a row of arrow objects from that point, with more arrows for a longer drag.
 * Release destroys the arrows and pushes the rigidbody opposite the drag, with power set by the
 * arrow count and weakened on each release until a platform is touched. Other components call
 * Freeze and Unfreeze: while frozen, input is ignored and, with autobed set, the body slides
 * toward endPos; after Unfreeze, input works in the y-z plane instead of x-y.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public bool autobed = true;
    public GameObject arrowTemplate;
    /// <summary>
    /// Arrow instances shown for the current drag; it is emptied on every release, so its count at
    /// release is the power input.
    /// </summary>
    private List<GameObject> arrowList = new List<GameObject>();
    public Vector3 endPos;
    public float powerMin = 300;
    public float powerMax = 520;
    public float moveSpeed;
    private bool changing_plane = false;
    private bool plane_changed = false;
    public float jump_velocity_limit;
    /// <summary>
    /// Divides the launch force and counts down once per release; touching a platform resets it to
    /// 4. At 4, 3, 2 and 1 the divisor 2/force_damp+0.5 is 1, about 1.17, 1.5 and 2.5; at 0 or
    /// below no force is applied.
    /// </summary>
    private int force_damp = 4;
    private Rigidbody rb;
    private Vector3 mouseDownPoint; //鼠标开始按下的坐标
    private bool game_running = true;
    public Counter jumpcounter;
    /// <summary>
    /// World-space gap between consecutive arrows along the drag.
    /// </summary>
    private float generateArrowInterpolate = 0.25f;
    /// <summary>
    /// Drag length that still yields no arrows, and also the distance of the first arrow from the
    /// press point.
    /// </summary>
    private float initPadding = 0.4f;
    /// <summary>
    /// Cap on arrow count; a full row gives powerMax.
    /// </summary>
    private int maxArrow = 6;
    public GameObject flame_handle_small;
    public GameObject flame_handle;
    public GameObject flame_handle_mid;
    public GameObject flame_handle_huge;
    private Animator flame_anim_small;
    private Animator flame_anim;
    private Animator flame_anim_mid;
    private Animator flame_anim_huge;
    /// <summary>
    /// Animators are looked up once here, so each of the four flame objects needs one for the
    /// release triggers to work.
    /// </summary>
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        flame_anim_small = flame_handle_small.GetComponent < Animator > ();
        flame_anim = flame_handle.GetComponent<Animator>();
        flame_anim_mid = flame_handle_mid.GetComponent<Animator>();
        flame_anim_huge = flame_handle_huge.GetComponent<Animator>();
    }

    void Update()
    {
        // While frozen with autobed set, the body is moved toward endPos a little each frame
        // instead of being driven by input.
        if (game_running == false&&autobed)
        {
            Tobed();
        }
    }


    //鼠标按下
    void OnMouseDown()
    {
        if (game_running == true)
        {
            //获取按下的点
            mouseDownPoint = MouseFollow();
        }
    }
    //鼠标松开
    void OnMouseUp()
    {
        if (game_running == true)
        {
            if (plane_changed == false)
            {
                // The arrow count is read before the list is cleared because it sets the power.
                int i, list_length = arrowList.Count;

                //销毁小箭头们
                for (i = 0; i < arrowList.Count; i++)
                {
                    
                    Destroy(arrowList[i]);
                }
                //更新小箭头list
                arrowList = new List<GameObject>();
                //获取出发方向单位向量
                Vector3 direction = Vector3.Normalize(MouseFollow() - mouseDownPoint);
                //当前出力由箭头数决定
                float power = (float)list_length / maxArrow * (powerMax - powerMin) + powerMin;

                //根据x,y轴上的单位方向出力
                Vector2 force = -new Vector2(direction.x, direction.y) * power;
                // Power rises linearly from powerMin to powerMax over 0 to maxArrow arrows: 3 of 6
                // arrows with defaults 300/520 gives 3/6*220+300 = 410. The force is negated so it
                // points away from the drag.
                if (force_damp >= 1)
                {
                    // force_damp picks which flame animation plays, the largest at 4 for the first
                    // jump after landing.
                    if (force_damp == 1)
                        flame_anim_small.SetTrigger("jump");
                    if (force_damp == 2)
                        flame_anim.SetTrigger("jump");
                    if (force_damp == 3)
                        flame_anim_mid.SetTrigger("jump");
                    if (force_damp == 4)
                        flame_anim_huge.SetTrigger("jump");
                    // Example: force (0, 410) at force_damp 3 is divided by 2/3+0.5 ≈ 1.17, giving
                    // about 351.
                    rb.AddForce(force / (2f / force_damp + 0.5f));
                }
                // The decrement and the jump count happen on every release, even when no force was
                // added.
                force_damp -= 1;
                jumpcounter.Count_once();
                
            }
            else
            {
                // After the plane change the same steps use the y and z parts of the drag, and the
                // force is applied on world y and z with x at zero.
                int i, list_length = arrowList.Count;
                //销毁小箭头们
                for (i = 0; i < arrowList.Count; i++)
                {
                    Destroy(arrowList[i]);
                }
                //更新小箭头list
                arrowList = new List<GameObject>();
                //获取出发方向单位向量
                Vector3 direction = Vector3.Normalize(MouseFollow() - mouseDownPoint);
                //当前出力由箭头数决定
                float power = (float)list_length / maxArrow * (powerMax - powerMin) + powerMin;

                //根据y,z轴上的单位方向出力
                Vector2 force = -new Vector2(direction.y, direction.z) * power;
                if (force_damp >= 1)
                {
                    if (force_damp == 1)
                        flame_anim_small.SetTrigger("jump");
                    if (force_damp == 2)
                        flame_anim.SetTrigger("jump");
                    if (force_damp == 3)
                        flame_anim_mid.SetTrigger("jump");
                    if (force_damp == 4)
                        flame_anim_huge.SetTrigger("jump");
                    rb.AddForce(new Vector3(0f,force.x,force.y) / (2f / force_damp + 0.5f));
                }
                force_damp -= 1;
                jumpcounter.Count_once();
            }
        }
    }
    //鼠标拖动
    void OnMouseDrag()
    {
        if (game_running == true)
        {
            // Arrow count is the drag length minus initPadding, floored at zero, divided by the
            // spacing and rounded up: a 1.0 drag gives ceil(0.6/0.25) = 3 arrows.
            if (plane_changed == false)
            {
                //获取当前鼠标的点
                Vector3 currentPoint = MouseFollow();

                //计算当前应有多少箭头
                var arrowListSize = (int)Mathf.Ceil(
                        Mathf.Max(
                            Mathf.Sqrt(
                                Mathf.Pow(currentPoint.x - mouseDownPoint.x, 2) + Mathf.Pow(currentPoint.y - mouseDownPoint.y, 2)) - initPadding
                            , 0f) /
                        generateArrowInterpolate);

                int currentArrowListSize = arrowList.Count;
                //去除
                if (currentArrowListSize > arrowListSize)
                {
                    // When the drag shortens, surplus arrows are destroyed from the end of the
                    // list.
                    for (; currentArrowListSize > arrowListSize; currentArrowListSize--)
                    {
                        Destroy(arrowList[currentArrowListSize - 1]);
                        arrowList.RemoveAt(currentArrowListSize - 1);
                    }
                }

                //进行添加
                if (currentArrowListSize < arrowListSize)
                {
                    GameObject newObj;
                    // Additions stop at maxArrow, so the list never grows past 6 however long the
                    // drag is.
                    for (; currentArrowListSize < Mathf.Min(arrowListSize, maxArrow); currentArrowListSize++)
                    {
                        newObj = Instantiate(arrowTemplate);
                        // This placement is temporary, because the loop below repositions every
                        // arrow.
                        newObj.transform.position = currentPoint;
                        arrowList.Add(newObj);
                    }
                }

                // 更新各节点位置
                Vector3 direction = Vector3.Normalize(currentPoint - mouseDownPoint);

                for (int i = 0; i < arrowList.Count; i++)
                {
                    // Arrow i sits initPadding + 0.25*i from the press point along the drag, so 3
                    // arrows land at 0.4, 0.65 and 0.9.
                    arrowList[i].transform.position = mouseDownPoint + direction * (generateArrowInterpolate * i + initPadding);
                }

            }
            else
            {
                //获取当前鼠标的点
                Vector3 currentPoint = MouseFollow();

                //计算当前应有多少箭头
                var arrowListSize = (int)Mathf.Ceil(
                        Mathf.Max(
                            Mathf.Sqrt(
                                Mathf.Pow(currentPoint.y - mouseDownPoint.y, 2) + Mathf.Pow(currentPoint.z - mouseDownPoint.z, 2)) - initPadding
                            , 0f) /
                        generateArrowInterpolate);

                // Same removal, addition and placement as above, with the length measured in y and
                // z.
                int currentArrowListSize = arrowList.Count;
                //去除
                if (currentArrowListSize > arrowListSize)
                {
                    for (; currentArrowListSize > arrowListSize; currentArrowListSize--)
                    {
                        Destroy(arrowList[currentArrowListSize - 1]);
                        arrowList.RemoveAt(currentArrowListSize - 1);
                    }
                }

                //进行添加
                if (currentArrowListSize < arrowListSize)
                {
                    GameObject newObj;
                    for (; currentArrowListSize < Mathf.Min(arrowListSize, maxArrow); currentArrowListSize++)
                    {
                        newObj = Instantiate(arrowTemplate);
                        newObj.transform.position = currentPoint;
                        arrowList.Add(newObj);
                    }
                }

                // 更新各节点位置
                Vector3 direction = Vector3.Normalize(currentPoint - mouseDownPoint);

                for (int i = 0; i < arrowList.Count; i++)
                {
                    arrowList[i].transform.position = mouseDownPoint + direction * (generateArrowInterpolate * i + initPadding);
                }
                
            }
        }
    }
    //鼠标跟踪
    private Vector3 MouseFollow()
    {
        //将当前游戏物体的开始位置的坐标点从世界坐标点(x,y,z)转换为屏幕坐标点(x,y)
        Vector3 chaPos = Camera.main.WorldToScreenPoint(transform.position);
        //获取当前鼠标所在的屏幕坐标点(x,y)
        Vector3 mousePoint = Input.mousePosition;
        // The screen point gets the player's depth from the camera, so ScreenToWorldPoint returns
        // a point in the plane through the player that faces the camera.
        if (plane_changed == false)
        {
            //修改当前屏幕坐标点的z与游戏物体的开始位置的z值相同
            mousePoint.z = chaPos.z;
        }
        else
        {
            mousePoint.z = chaPos.z;
        }
        //将当前屏幕坐标点从屏幕坐标点(x,y)转换为世界坐标点(x,y,z),跟随鼠标。
        mousePoint = Camera.main.ScreenToWorldPoint(mousePoint);
        return mousePoint;
    }

    //冻结
    public void Freeze(bool change_plane = false)
    {
        // Clearing game_running blocks all three mouse handlers.
        changing_plane = change_plane;
        game_running = false;
        // For a plane change the caller handles physics; otherwise the collider and gravity go off
        // and rotation locks, so Tobed can slide the body freely.
        if(change_plane == false)
        {
            GetComponent<Collider>().enabled = false;
            rb.useGravity = false;
            rb.freezeRotation = true;
        }

    } 

    //解冻
    public void Unfreeze()
    {
        game_running = true;
        // plane_changed is never cleared, so from here on drags and launches use the y-z plane.
        plane_changed = true;
    }

    //自动跳床
    public void Tobed()
    {
        // Moves at most moveSpeed*deltaTime per call and stops exactly at endPos.
        transform.position = Vector3.MoveTowards(transform.position, endPos, Time.deltaTime * moveSpeed);
    }
    void OnCollisionEnter(Collision collision)
    {
        // Landing on an object tagged platform restores full launch strength.
        if (collision.gameObject.tag == "platform") {
            force_damp = 4;
        }
    }


}
