/*
 * Turns movement input into rowing animation flags and physics pushes on the boat's rigidbody for
 * one oar. AddMove first sets the animator booleans and isUse from the input direction, then
 * applies forces only when rowWaterPoint is at or below world height 0.
 */
using UnityEngine;

public class BoatRow : MonoBehaviour
{
    public enum RowSide
    {
        Left,
        Right
    }
    public RowSide rowSide;
    public Transform rowWaterPoint;
    public Transform rowHandPoint;
    public Boat currentBoat;
    public float rowForcePower = 10;

    public bool isUse;
    void Start()
    {
    }
    void Update()
    {
    }

    /// <summary>
    /// Pure forward input (y &gt; 0, x = 0) plays the straight row. Any positive x with y &gt;= 0
    /// plays the right turn, and any negative x the left turn. Everything else, including any
    /// backward input, clears all three flags. For example, (0.5, 1) gives a right turn and (0, -1)
    /// turns every flag off.
    /// </summary>
    public void AddMove(Vector2 input)
    {
        if (input.y > 0 && input.x == 0)
        {
            currentBoat.animator.SetBool("wioslowanie", true);
            currentBoat.animator.SetBool("wioslowanie_left", false);
            currentBoat.animator.SetBool("wioslowanie_right", false);
            isUse = true;
        }
        else if (input.y > 0 && input.x > 0 || input.y == 0 && input.x > 0)
        {
            currentBoat.animator.SetBool("wioslowanie", false);
            currentBoat.animator.SetBool("wioslowanie_left", false);
            currentBoat.animator.SetBool("wioslowanie_right", true);
            isUse = true;

        }
        else if (input.y > 0 && input.x < 0 || input.y == 0 && input.x < 0)
        {
            currentBoat.animator.SetBool("wioslowanie", false);
            currentBoat.animator.SetBool("wioslowanie_left", true);
            currentBoat.animator.SetBool("wioslowanie_right", false);
            isUse = true;
        }
        else
        {
            currentBoat.animator.SetBool("wioslowanie", false);
            currentBoat.animator.SetBool("wioslowanie_left", false);
            currentBoat.animator.SetBool("wioslowanie_right", false);
            isUse = false;
        }

        // Forward force and pitch torque need pure forward input. The side torques below run on
        // every call that gets past this check, whatever the input, including zero.
        if (rowWaterPoint.position.y > 0) return;

        if (input.y > 0 && input.x == 0)
        {
            currentBoat.rigidbody.AddForce(currentBoat.transform.forward * rowForcePower);
            currentBoat.rigidbody.AddTorque(-currentBoat.transform.right * rowForcePower);
        }
        // The two sides apply opposite yaw around the up axis and opposite roll around the forward
        // axis at half strength. With rowForcePower 10, a left oar adds 10 around up and 5 around
        // forward.
        switch (rowSide)
        {
            case RowSide.Left:
                currentBoat.rigidbody.AddTorque(currentBoat.transform.up * rowForcePower);
                currentBoat.rigidbody.AddTorque(currentBoat.transform.forward * rowForcePower * 0.5f);
                break;
            case RowSide.Right:
                currentBoat.rigidbody.AddTorque(-currentBoat.transform.up * rowForcePower);
                currentBoat.rigidbody.AddTorque(-currentBoat.transform.forward * rowForcePower * 0.5f);
                break;
        }

    }
}
