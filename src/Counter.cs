using UnityEngine;


public class Counter : MonoBehaviour
{
    public static int jump_count = 0;
    void Start()
    {
        // Reset on each load of this object, since the static count outlives scene changes and the
        // leaderboard scene reads it.
        jump_count = 0;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Count_once()
    {
        jump_count += 1;
    }

}
