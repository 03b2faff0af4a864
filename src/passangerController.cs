/*
 * Walks a passenger toward the object tagged "Bus" while the static flag MoveToward is true,
 * playing the Walk animation only while moving. On touching the bus or player it clears that flag,
 * sets GamePlayController.ShowNextStop, and deactivates both itself and p. Because the flag is
 * static, one passenger's arrival stops every passenger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class passangerController : MonoBehaviour
{

    /// <summary>
    /// Shared by every instance, so setting it starts or stops all passengers together.
    /// </summary>
    public static bool MoveToward = false;

    private Animator Ani;

    private float step;
    private bool Walking;
    private GameObject Bus;



    public GameObject p;

    float speed = 2f;
    // Use this for initialization
    IEnumerator Start()
    {
        // References are cached only after 0.3 s, so Ani and Bus are null until then.
        yield return new WaitForSeconds(0.3f);

        Ani = GetComponent<Animator>();
        Bus = GameObject.FindGameObjectWithTag("Bus");
    }

    // Update is called once per frame
    void Update()
    {
        if (MoveToward)
        {
            // Walking records the current animation state, so the Animator bool is set once per
            // start or stop instead of every frame.
            if (!Walking)
            {
                Ani.SetBool("Walk", true);

                Walking = true;
            }

            // At 2 units per second and 60 fps, step is about 0.033 units. MoveTowards never
            // passes the bus position.
            step = speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, Bus.transform.position, step);
        }
        else if (Walking)
        {
            Ani.SetBool("Walk", false);
            Walking = false;
        }

    }

    void OnCollisionEnter(Collision col)
    {


        if (col.gameObject.tag == "Bus" || col.gameObject.tag == "Player")
        {
            MoveToward = false;

            Ani.SetBool("Walk", false);

            GamePlayController.ShowNextStop = true;
            p.SetActive(false);
            gameObject.SetActive(false);
        }


    }


    /// <summary>
    /// Delayed form of the arrival handling. After 2 s it clears the flag and sets ShowNextStop,
    /// but hides nothing.
    /// </summary>
    IEnumerator ResetPas()
    {
        yield return new WaitForSeconds(2f);
        MoveToward = false;

        Ani.SetBool("Walk", false);

        GamePlayController.ShowNextStop = true;
      

    }

}
