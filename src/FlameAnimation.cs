using UnityEngine;

public class FlameAnimation : MonoBehaviour
{
    private Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        // String lookup leaves anim null when this object has no Animator.
        anim = (Animator)GetComponent("Animator");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void changeSpriteByImage(string resource_path) {
        GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(resource_path);
    }
}
