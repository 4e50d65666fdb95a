/*
 * Drives a soldier's Animator through the integer parameter "Anim", using the A_ constants as its
 * values, and remembers the last state that was set.
 */
using UnityEngine;

public class SoldierAnimScript : MonoBehaviour 
{
    public const int A_RUN = 0;
    public const int A_IDLE = 1;
    public const int A_FIRE_POSE = 2;
    public const int A_FIRE = 3;
    public const int A_SITIDLE = 4;
    public const int A_DEATHSTANDING = 10;
    public const int A_DEATHSITTING = 11;
    
    protected Animator animator;
    protected int lastAnimState = A_FIRE_POSE;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        animator.SetInteger("Anim", A_FIRE_POSE);
    }

    public void setAnimState(int state)
    {
        // A sitting death requested right after running plays the standing death instead.
        if(state == A_DEATHSITTING && lastAnimState == A_RUN)
        {
            state = A_DEATHSTANDING;
        }
        animator.SetInteger("Anim", state);

        lastAnimState = state;
    }
    
    private void OnEnable()
    {
        // Awake runs before the first OnEnable, so lastAnimState is A_RUN once enabled, despite
        // its initializer.
        lastAnimState = A_RUN;
    }

    void Update()
    {
    }


    private void FellDown ()
    {
        // Adds a small collider and a rotation-locked body of mass 0.1, pushed down by a constant
        // force of 100.
        BoxCollider col = gameObject.AddComponent<BoxCollider> ();
        col.size = new Vector3 (1, 0.6f, 1);
        col.center = new Vector3 (-0.02f, 1.01f, -0.03f);
        gameObject.AddComponent<Rigidbody> ().freezeRotation = true;
        rigidbody.mass = 0.1f;
        gameObject.AddComponent<ConstantForce> ().force = new Vector3 (0, -100, 0);
    }
}
