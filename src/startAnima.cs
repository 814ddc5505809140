/*
 * Blinks startSubtitle by counting frames: the sprite hides at frame 20 and shows again at frame
 * 40, when the count restarts, so the timing depends on frame rate.
 */
using UnityEngine;
using UnityEngine.U2D;

public class startAnima : MonoBehaviour
{
    public GameObject startSubtitle;
    private float cnt = 0;
    private float blink_interval = 20;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        cnt += 1;
        if (cnt == blink_interval * 2)
        {
            startSubtitle.GetComponent<SpriteRenderer>().enabled = true;
            cnt = 0;
        }
        if (cnt == blink_interval)
        {
            startSubtitle.GetComponent<SpriteRenderer>().enabled = false;
        }

    }
}
