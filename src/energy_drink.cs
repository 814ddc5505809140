/*
 * While the object named Player_cube stays in this trigger and Q is held, the drink is taken once:
 * drink_machine_init is hidden and the player's powerMax is raised.
 */
using UnityEngine;

public class energy_drink : MonoBehaviour
{
    private Collider col;
    private bool buy_drink = false;
    public GameObject drink_machine_init;
    // Start is called before the first frame update
    void Start()
    {
        col = GetComponent<Collider>();
    }

    // Update is called once per frame
    void Update()
    {
    }
    void OnTriggerStay(Collider other)
    {
        Debug.Log("trigger");
        if (!buy_drink)
        {
            if (other.gameObject.name == "Player_cube")
            {
                Debug.Log("trigger diink");
                if(Input.GetKey("q"))
                {
                    buy_drink = true;
                    drink_machine_init.SetActive(false);
                    // powerMax becomes 2000 instead of 520, so a full six-arrow drag launches with
                    // 2000 before damping.
                    other.gameObject.GetComponent<PlayerController>().powerMax = 4 * 500;
                }
            }
        }
    }
}
